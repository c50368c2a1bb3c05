// Namespaces of other ERP modules that the pages name only in a using.
namespace SendMails
{
}

namespace NsCAPComponents
{
}
