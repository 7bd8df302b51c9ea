using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's scene frame by frame, the replacement server on a free port, and what is printed.
static class Play
{
	private static readonly StringWriter output = new StringWriter();

	static Play()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		WikidataServer.Start(port);
		Environment.SetEnvironmentVariable("WWW_REDIRECT", "http://127.0.0.1:" + port);
		Console.SetOut(TextWriter.Synchronized(output));
	}

	public static CharMovement Player => GameController.instance.player;

	// A round on six paintings put into proData; the DataLoader is off so it keeps them.
	public static void Round()
	{
		Scene.Build();
		DataLoader.instance.enabled = false;
		for (int i = 0; i < 6; i++) DataLoader.instance.proData.Add(new ProductData("Q" + i, "Painting " + i, "http://p/" + i));
		Frames(1);
		GameController.instance.StartRound();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	public static void Until(Func<bool> done)
	{
		for (int i = 0; !done(); i++, Thread.Sleep(5))
		{
			Assert.True(i < 2000);
			Engine.Frame();
		}
	}

	public static string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}
}
