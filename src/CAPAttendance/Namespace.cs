// The attendance module's namespace; editstudentshalt.2.aspx.cs names it in a using.
namespace CAPAttendance
{
}
