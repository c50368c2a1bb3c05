<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExcelDrivers.aspx.cs" Inherits="ExcelDrivers" %>
