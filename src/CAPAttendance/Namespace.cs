// The attendance module's namespace; editstudentshalt.Routes.aspx.cs names it in a using.
namespace CAPAttendance
{
}
