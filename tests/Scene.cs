using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test is a fresh run of the example's scene "game", driven with the host's commands; offline unless it
// points http_proxy at the local responder.
public abstract class Scene
{
	protected readonly string started;

	protected Scene ()
	{
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:9");
		started = run (Game.start);
	}

	// What the game printed while the commands ran.
	protected static string run (params string[] commands) => run (() => Array.ForEach (commands, Game.command));

	static string run (Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	protected static string[] shot = { "touch 540 900", "drag 540 500", "release" };
	protected static string[] score = shot.Concat (new [] { "trigger Throat", "collide Giant" }).ToArray ();
	protected static string[] miss = shot.Concat (new [] { "collide Ground" }).ToArray ();
	protected static string[] gameOver = new [] { "click MainMenuScreen.startBtnClick" }.Concat (miss).Concat (miss).Concat (miss).ToArray ();

	protected static string[] times (int count, string[] commands) => Enumerable.Repeat (commands, count).SelectMany (c => c).ToArray ();

	static int responder;

	// A responder on this machine that answers 200 to every request, standing in for the internet.
	protected static void online ()
	{
		if (responder == 0) {
			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			responder = ((IPEndPoint)listener.LocalEndpoint).Port;
			Task.Run (() => {
				while (true)
					using (TcpClient client = listener.AcceptTcpClient ()) {
						var reader = new StreamReader (client.GetStream ());
						while (!string.IsNullOrEmpty (reader.ReadLine ())) { }
						client.GetStream ().Write ("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8);
					}
			});
		}
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + responder);
	}
}
