using System;
using System.IO;
using System.Reflection;
using System.Text;
using GREEN_ISLAND;
using Sce.PlayStation.Core.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GREEN_ISLAND.Tests
{
	/// <summary>
	/// Drives the one running game as the start command does: each frame reads one line of
	/// gamepad input, then runs Update and Render. The game keeps its state in statics, so it
	/// boots once and every test starts again from the title menu.
	/// </summary>
	public class Game : AppMain
	{
		static bool booted;

		/// <summary>gameflag as the first Start on the title set it up, with no config.sav.</summary>
		public static int[] BootFlags;

		static FieldInfo Field(string name)
		{
			return typeof(AppMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
		}

		public static T Get<T>(string name) { return (T)Field(name).GetValue(null); }

		public static int Scene { get { return Get<int>("g_scene"); } }

		/// <summary>The play scene's state: 0 intro, 1 playing, 2 cleared, 4 paused, 6 map viewer.</summary>
		public static int Sn { get { return Get<int>("sn"); } }

		public static int[] Flags { get { return Get<int[]>("gameflag"); } }

		/// <summary>Runs frames from specs "N:Buttons" (N frames holding those buttons; "N:" holds none).</summary>
		public static void Frames(params string[] specs)
		{
			StringBuilder input = new StringBuilder();
			foreach (string spec in specs) {
				string[] parts = spec.Split(':');
				for (int i = 0; i < int.Parse(parts[0]); i++) input.Append(parts[1]).Append('\n');
			}
			Console.SetIn(new StringReader(input.ToString()));
			do {
				Update();
				Render();
			} while (!GamePad.InputEnded);
		}

		/// <summary>Boots past the logo once, with no saves in /Documents.</summary>
		public static void Boot()
		{
			if (booted) return;
			foreach (string f in Directory.GetFiles("/Documents")) File.Delete(f);
			Initialize();
			for (int i = 0; i < 400 && Scene != 1; i++) Frames("1:");
			Assert.Equal(1, Scene);
			Frames("1:Start", "2:");
			BootFlags = (int[])Flags.Clone();
			booted = true;
		}

		/// <summary>Returns to the title menu, cursor on its first entry.</summary>
		public static void Title()
		{
			Boot();
			Set_Scene(1);
			Frames("2:");
			Assert.Equal(1, Scene);
		}

		/// <summary>Picks title menu entry n: 0 new game, 1 map viewer, 2 replay, 3 stage select, 4 demo play, 5 options.</summary>
		public static void Menu(int n)
		{
			Title();
			for (int i = 0; i < n; i++) Frames("1:Down", "1:");
			Frames("1:Cross", "2:");
		}

		public static int[] Saved(string name)
		{
			byte[] bytes = File.ReadAllBytes("/Documents/" + name);
			int[] values = new int[bytes.Length / 4];
			Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
			return values;
		}
	}
}
