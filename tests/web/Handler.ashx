<%@ WebHandler Language="C#" Class="Handler" %>
// Test data: calls FileDown and upfile with the request's values, inside a real ASP.NET request.
using System.Web;
using JxCommonClass;

public class Handler : IHttpHandler
{
    public bool IsReusable { get { return false; } }

    public void ProcessRequest(HttpContext context)
    {
        string file = context.Request["file"];
        switch (context.Request["job"])
        {
            case "down": FileDown.DownLoad(file); break;
            case "old": FileDown.DownLoadold(file); break;
            case "map": context.Response.Write(FileDown.MapPathFile(file)); break;
            case "up":
                upfile up = new upfile { Path = context.Server.MapPath("~/" + context.Request["path"]), FileName = context.Request["name"] };
                context.Response.Write(up.fileSaveAs(context.Request.Files[0], context.Request["create"] == "1"));
                break;
        }
    }
}
