// Stand-in for the game's server (it can't be had here): ASP.NET Core on the address given with --urls.
// It reads the form that TSend_Cmd posts, answers each request of TClient and TTitle_Client with its reply
// in the TSend_Cmd.TWWW_Data envelope, zlib-compressed, using the game's own command classes. State is in
// memory. It serves uploaded profile pictures, and with --files DIR plain files from DIR.
using System;
using System.IO;
using Ionic.Zlib;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;

public static class TGame_Server {
    public static void Main(string[] _args) {
        Build(_args).Run();
    }

    public static WebApplication Build(string[] _args) {
        WebApplicationBuilder voBuilder = WebApplication.CreateBuilder(_args);
        voBuilder.Logging.ClearProviders();
        WebApplication vo = voBuilder.Build();
        TGame_State voState = new TGame_State();
        string voFiles = vo.Configuration["files"];
        if (!string.IsNullOrEmpty(voFiles)) {
            vo.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.GetFullPath(voFiles)), ServeUnknownFileTypes = true });
        }
        vo.MapPost("/", async (HttpContext c) => {
            IFormCollection voForm = await c.Request.ReadFormAsync();
            IFormFile voFile = voForm.Files["ImageData"];
            byte[] voImage = null;
            if (voFile != null) {
                MemoryStream voStream = new MemoryStream();
                await voFile.CopyToAsync(voStream);
                voImage = voStream.ToArray();
            }
            string voBase = c.Request.Scheme + "://" + c.Request.Host;
            TSend_Cmd.TWWW_Data voReply = voState.Handle(voForm["Session_Id"], voForm["Cmd"], voImage, voBase);
            return Results.Bytes(ZlibStream.CompressString(SimpleJson.SimpleJson.SerializeObject(voReply)), "application/octet-stream");
        });
        vo.MapGet("/image/{id}/{version}.jpg", (int id, int version) => {
            byte[] voImage = voState.Image(id);
            return voImage == null ? Results.NotFound() : Results.Bytes(voImage, "image/jpeg");
        });
        return vo;
    }
}
