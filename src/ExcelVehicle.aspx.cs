using System;
using NsCAPDAL;

/// <summary>Sends the vehicles list as an Excel download.</summary>
public partial class ExcelVehicle : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        ExcelDrivers.Send(Response, new CAPStoresDAL().GetVehiclesList(), "Vehicles.xls", "RegistrationNumber", "VehicleType", "Model", "Capacity");
    }
}
