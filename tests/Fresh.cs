using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static and shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a new player: nothing saved, the design screen, a desktop, nothing held.
public abstract class Fresh {
	protected Fresh() {
		PlayerPrefs.DeleteAll();
		Screen.width = 960;
		Screen.height = 640;
		Application.platform = RuntimePlatform.WindowsPlayer;
		Input.mouseHeld = false;
		Input.touches = new Touch[0];
	}

	// What the scripts and stand-ins print while the action runs.
	protected static string Printed(Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return printed.ToString();
	}
}
