<%@ Page Title="Error" Language="C#" AutoEventWireup="true" CodeBehind="ErrorPage.aspx.cs" Inherits="Web.ErrorPage" %>
<!DOCTYPE html>
<html>
<head><title>Error</title></head>
<body>
    <h2>Sorry, an error occurred while processing your request.</h2>
    <a href="Home.aspx">Back to Home</a>
</body>
</html>
