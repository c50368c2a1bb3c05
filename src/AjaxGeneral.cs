/// <summary>
/// Shared Ajax methods of the ERP; the transport pages register it but call none of its members.
/// </summary>
public class AjaxGeneral
{
}
