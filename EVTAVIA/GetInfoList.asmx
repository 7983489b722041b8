<%@ WebService Language="C#" CodeBehind="src/GetInfoList.asmx.cs" Class="EVTAVIA.AndroidWebSevice" %>
