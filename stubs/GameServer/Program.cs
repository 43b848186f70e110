// Stands in for the game server: binds 127.0.0.1 only, answers the client's pages by path and serves data/files under /Android/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
// --urls and --data come from the command line alone: the builder's configuration also holds every environment variable.
IConfiguration commandLine = new ConfigurationBuilder().AddCommandLine(args).Build();
// Whatever host --urls names, only its port is taken: the stand-in never listens beyond this machine.
string urls = commandLine["urls"] ?? "http://127.0.0.1:5080";
int port = new Uri(urls.Split(';')[0].Replace("://*", "://localhost").Replace("://+", "://localhost")).Port;
builder.WebHost.UseUrls("http://127.0.0.1:" + port);
builder.Logging.SetMinimumLevel(LogLevel.Warning);

Catalogue catalogue = new Catalogue(commandLine["data"] ?? Path.Combine(AppContext.BaseDirectory, "data"));
Pages pages = new Pages(catalogue);
WebApplication app = builder.Build();

app.Run(async context =>
{
	// A request through a proxy carries an absolute URI; Kestrel gives its path here, so the host named does not matter.
	string path = context.Request.Path.Value ?? "";
	if (path.StartsWith("/Android/"))
	{
		byte[] bytes = catalogue.ReadFile(path.Substring("/Android".Length));
		if (bytes == null)
		{
			context.Response.StatusCode = 404;
			return;
		}
		context.Response.ContentType = "application/octet-stream";
		await context.Response.Body.WriteAsync(bytes);
		return;
	}

	Dictionary<string, string> form = new Dictionary<string, string>();
	if (context.Request.HasFormContentType)
		foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> f in await context.Request.ReadFormAsync())
			form[f.Key] = f.Value.ToString();

	string reply = pages.Answer(path, form);
	if (reply == null)
	{
		context.Response.StatusCode = 404;
		return;
	}
	context.Response.ContentType = "text/plain; charset=utf-8";
	await context.Response.WriteAsync(reply, Encoding.UTF8);
});

Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + " (data: " + catalogue.DataDir + ")");
app.Run();
