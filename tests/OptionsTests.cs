/*
 * These tests drive the options screen, entered through Menu(5). Press holds a button for one
 * frame, then holds nothing for one frame. Before entering a menu, a test may write gameflag
 * entries directly to set up locks, records or the volume. Leaving through the back entry with
 * Cross saves config.sav, which is where the tests read the results.
 */
using Sce.PlayStation.Core.Audio;
using Xunit;

namespace GREEN_ISLAND.Tests
{
	public class OptionsTests : Game
	{
		static void Press(string button, int times)
		{
			for (int i = 0; i < times; i++) Frames("1:" + button, "1:");
		}

		[Fact]
		public void BackSavesTheTogglesAndSkipIntroTakesEffect()
		{
			Boot();
			Flags[134] = 0;
			Menu(5);
			// Down 3 and Right 1 turn flag 134 (skip intro) on. Up 4 then wraps round to the back
			// entry.
			Press("Down", 3);
			Press("Right", 1);
			Press("Up", 4);
			Press("Cross", 1);
			Assert.Equal(1, Scene);
			Assert.Equal(1, Saved("config.sav")[134]);

			Flags[123] = -1;
			Flags[120] = 2;
			Flags[121] = 2;
			Menu(0);
			// With skip intro on, play is running (Sn 1) after 3 frames, where it otherwise takes
			// 185.
			Frames("3:");
			Assert.Equal(1, Sn);
			// Turned off again because the play tests count 185 intro frames.
			Flags[134] = 0;
		}

		[Fact]
		public void MusicAndSoundTestsPlayAndStop()
		{
			Menu(5);
			Press("Right", 2);
			Press("Cross", 1);
			Assert.True(Get<BgmPlayer>("instance_bgm").Playing);
			Press("Circle", 1);
			Assert.False(Get<BgmPlayer>("instance_bgm").Playing);

			Press("Down", 1);
			// 25 presses end at 20, so the sound number stops there.
			Press("Right", 25);
			Assert.Equal(20, Get<int[]>("selct")[1]);
			Press("Cross", 1);
			SoundPlayer[] se = Get<SoundPlayer[]>("instance_se");
			Assert.True(se[20].Playing);
			Press("Circle", 1);
			Assert.False(se[20].Playing);
		}

		[Fact]
		public void GalleryStaysWithinItsPictures()
		{
			Menu(5);
			Press("Down", 5);
			// 25 presses end at 18, the last picture. Inside the gallery, Right stays at 18 and
			// Left twice gives 16.
			Press("Right", 25);
			Assert.Equal(18, Get<int[]>("selct")[5]);
			Press("Cross", 1);
			Press("Right", 1);
			Press("Left", 2);
			Assert.Equal(16, Get<int[]>("selct")[5]);
			Press("Circle", 1);
			Assert.Equal(0, Get<int>("ag"));
		}

		[Fact]
		public void StartAndSelectResetTheRecords()
		{
			Boot();
			Flags[201] = 1000100;
			Flags[301] = 3;
			Flags[401] = 1;
			Flags[500] = 1;
			Menu(5);
			// Start and Select held together reset stage 1's time and shots to their defaults.
			// They also reset slots 300, 400 and 500.
			Frames("1:Start Select", "1:");
			Press("Up", 1);
			Press("Cross", 1);
			int[] config = Saved("config.sav");
			Assert.Equal(1105959, config[201]);
			Assert.Equal(99, config[301]);
			Assert.Equal(0, config[401]);
			Assert.Equal(1105959, config[300]);
			Assert.Equal(99, config[400]);
			Assert.Equal(0, config[500]);
		}

		[Fact]
		public void EndingFollowsStageFiftyAndIsThenOfferedInOptions()
		{
			Boot();
			Flags[100] = 0;
			Menu(5);
			Press("Down", 6);
			// With flag 100 at 0 the ending entry does nothing, so the game stays in options.
			Press("Cross", 1);
			Assert.Equal(3, Scene);

			Flags[123] = -1;
			Flags[120] = 50;
			Flags[121] = 50;
			Flags[129] = 0;
			Menu(0);
			// The intro, then Right and a wait, clear stage 50 as they clear any stage. The ending
			// (scene 4) follows, and flag 100 is saved as 1.
			Frames("185:", "160:Right", "125:", "1:Cross", "4:");
			Assert.Equal(4, Scene);
			Press("Cross", 12);
			Assert.Equal(1, Scene);
			Assert.Equal(1, Saved("config.sav")[100]);

			Menu(5);
			Press("Down", 6);
			Press("Cross", 1);
			Assert.Equal(4, Scene);
			Title();
		}

		[Fact]
		public void LAndRStepTheVolumeWithinItsRange()
		{
			Menu(5);
			Flags[60] = 64;
			// Each press changes the volume by 8. From 64, three L presses give 40, and twelve R
			// presses would give 136 but stop at 128. Seventeen L presses stop at 0, and two R
			// presses give the saved 16.
			Press("L", 3);
			Assert.Equal(40, Flags[60]);
			Press("R", 12);
			Assert.Equal(128, Flags[60]);
			Press("L", 17);
			Assert.Equal(0, Flags[60]);
			Press("R", 2);
			Press("Up", 1);
			Press("Cross", 1);
			Assert.Equal(16, Saved("config.sav")[60]);
		}
	}
}
