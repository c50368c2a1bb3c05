<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExcelVehicle.aspx.cs" Inherits="ExcelVehicle" %>
