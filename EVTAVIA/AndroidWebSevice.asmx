<%@ WebService Language="C#" CodeBehind="src/AndroidWebSevice.asmx.cs" Class="EVTAVIA.AndroidWebSevice" %>
