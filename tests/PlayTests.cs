/*
 * These tests play the stage built in the static constructor. It has a floor on row 74 with a gap
 * at columns 0 and 1, a player starting at column 4, and snacks at columns 7 and 13. Unlock resets
 * every stage record to its default and sets the selected and unlocked stages. Menu then starts a
 * mode, and Frames feeds the intro and inputs. Results come from Sn, Scene, and the saved
 * config.sav, work.sav and replay files.
 */
using System.IO;
using Xunit;

namespace GREEN_ISLAND.Tests
{
	public class PlayTests : Game
	{
		// From the start of a stage: the intro, then Right until the last snack is taken.
		static readonly string[] ClearStage = { "185:", "160:Right", "125:" };

		// A replay clears stage 1, leaves its records alone, and Cross returns to the title.
		static void ReplaysToTheClearWithoutRecords()
		{
			// Flag 201 still holding its default shows that the replay wrote no time record.
			Assert.Equal(2, Scene);
			Frames(ClearStage);
			Assert.Equal(2, Sn);
			Frames("1:Cross", "3:");
			Assert.Equal(1, Scene);
			Assert.Equal(1105959, Flags[201]);
		}

		static void Unlock(int selected, int unlocked)
		{
			Boot();
			Flags[123] = -1;
			Flags[120] = selected;
			Flags[121] = unlocked;
			Flags[129] = 0;
			// Known defaults let the tests detect a record written during the test.
			for (int s = 1; s <= 50; s++) {
				Flags[200 + s] = 1105959;
				Flags[300 + s] = 99;
				Flags[400 + s] = 0;
			}
		}

		[Fact]
		public void NewGameClearsStageOneThroughTheDemoAndSavesRecords()
		{
			Unlock(1, 1);
			File.Delete("/Documents/1replay_data_1.dat");
			Menu(0);
			Assert.Equal(7, Scene);
			Frames("1:Cross", "1:", "1:Cross", "2:");
			Assert.Equal(2, Scene);
			Frames(ClearStage);
			Assert.Equal(2, Sn);
			Frames("1:Cross", "3:");
			int[] config = Saved("config.sav");
			// The upper bound 1003000 is stage 1's target time from the static constructor.
			Assert.InRange(config[201], 1000001, 1003000);
			Assert.Equal(0, config[301]);
			Assert.Equal(1, config[401]);
			// Clearing stage 1 unlocks stage 2, and work.sav keeps 2 as the stage to continue
			// from.
			Assert.Equal(2, config[121]);
			Assert.Equal(2, Saved("work.sav")[3]);
			// 2 is the Right input, as held through the clearing run.
			Assert.Contains(2, Saved("1replay_data_1.dat"));
			Assert.Equal(2, Scene);
			// Cross after a clear starts the next stage at its intro.
			Assert.Equal(0, Sn);
		}

		[Fact]
		public void FallingIntoTheGapLosesTheLifeAndRestarts()
		{
			Unlock(2, 2);
			int deaths = Flags[136];
			Menu(0);
			// 150 frames of Left walk the player from column 4 into the gap at the floor's left
			// edge.
			Frames("185:", "150:Left", "3:");
			Assert.Equal(deaths + 1, Saved("config.sav")[136]);
			Assert.Equal(0, Saved("work.sav")[5]);
			Assert.Equal(2, Scene);
			Assert.Equal(0, Sn);
		}

		[Fact]
		public void PauseMenuResumesRetriesAndQuits()
		{
			Unlock(2, 2);
			Menu(0);
			Frames("185:", "1:Start", "1:");
			// Start pauses. The first pause entry resumes, the second restarts the stage at its
			// intro, and the third quits to the title.
			Assert.Equal(4, Sn);
			Frames("1:Cross", "1:");
			Assert.Equal(1, Sn);
			Frames("1:Start", "1:", "1:Down", "1:", "1:Cross", "3:");
			Assert.Equal(2, Scene);
			Assert.Equal(0, Sn);
			Frames("185:", "1:Start", "1:", "1:Down", "1:", "1:Down", "1:", "1:Cross", "3:");
			Assert.Equal(1, Scene);
		}

		[Fact]
		public void MapViewerStepsThroughUnlockedStages()
		{
			Unlock(1, 3);
			Menu(1);
			Assert.Equal(6, Sn);
			// Only three stages are open, so the viewer ends on stage 2, the stage work.sav keeps
			// on leaving.
			Frames("1:Right", "3:", "1:Right", "3:", "1:Right", "3:", "1:Left", "3:");
			Assert.Equal(6, Sn);
			Frames("1:Cross", "3:");
			Assert.Equal(1, Scene);
			Assert.Equal(2, Saved("work.sav")[3]);
		}

		[Fact]
		public void ReplayPlaysASavedReplayAndRefusesAMissingOne()
		{
			Unlock(1, 1);
			Flags[124] = 0;
			File.Delete("/Documents/1replay_data_1.dat");
			Menu(2);
			Assert.Equal(1, Scene);

			int[] replay = new int[10801];
			// The same Right input for 300 frames as the built-in demo, so the saved replay also
			// clears stage 1.
			for (int t = 1; t <= 300; t++) replay[t] = 2;
			SaveDataSet("1replay_data_1.dat", replay);
			Menu(2);
			ReplaysToTheClearWithoutRecords();
		}

		[Fact]
		public void StageSelectPlaysUnlockedStagesOnly()
		{
			Unlock(1, 2);
			Menu(3);
			Assert.Equal(6, Scene);
			Frames("1:Down", "1:", "1:Cross", "3:");
			Assert.Equal(2, Scene);
			Frames(ClearStage);
			Frames("1:Cross", "3:");
			Assert.Equal(6, Scene);
			// Stage 2's time now beats its default, and clearing it opened stage 3.
			Assert.True(Saved("config.sav")[202] < 1105959);
			Assert.Equal(3, Flags[121]);
			// A pick beyond the unlocked stages leaves stage select open.
			Frames("1:Down", "1:", "1:Down", "1:", "1:Cross", "3:");
			Assert.Equal(6, Scene);
			Frames("1:Circle", "3:");
			Assert.Equal(1, Scene);
		}

		[Fact]
		public void ClearScreenMovesThePlayerStraightToTheCentreFromAnyStart()
		{
			Boot();
			int[] player = Get<int[]>("player");
			int[] act = Get<int[]>("demo_act");
			foreach (int[] start in new[] { new[] { 300, 220 }, new[] { 100, 20 } }) {
				player[0] = start[0];
				player[1] = start[1];
				act[0] = 0;
				// After 50 calls the player is halfway to (300, 220) on both axes. From (100, 20)
				// that gives (200, 120).
				for (int i = 0; i < 50; i++) stage_claer();
				Assert.Equal((start[0] + 300) / 2, player[0]);
				Assert.Equal((start[1] + 220) / 2, player[1]);
			}
			Title();
		}

		[Fact]
		public void PlatformsAndShotsInPlay()
		{
			Unlock(2, 2);
			Menu(0);
			Frames("185:");
			Assert.Equal(1, Sn);
			int[] player = Get<int[]>("player");
			int[] map = Get<int[]>("map1");

			// A 600 platform under the left foot column only holds the player.
			map[5 + 70 * 20] = 600;
			player[0] = 176;
			player[1] = 200;
			Frames("60:");
			Assert.Equal(160, player[1]);

			// An enemy shot flies on and is freed past the screen edge.
			int[] shot = Get<int[]>("mgc_e");
			e_shot_set(1061, 0, 100, 300);
			Frames("10:");
			// The shot's x is 16.16 fixed point, so the top 16 bits give the pixel.
			Assert.True((shot[1] >> 16) > 100);
			Frames("140:");
			// By now the shot has passed the screen edge and its slot is freed.
			Assert.Equal(0, shot[0]);

			// A falling enemy in the second slot lands on the floor in its own record.
			int[] enemy = Get<int[]>("enemy");
			int stride = Get<int[]>("enm_data")[2];
			// Fields are written at one stride past the start, which is slot 1. enmjmp(1) must
			// then move that record, not slot 0's.
			enemy[1 + stride] = 200;
			enemy[2 + stride] = 100;
			enemy[3 + stride] = 1;
			enemy[13 + stride] = -3;
			for (int i = 0; i < 60; i++) enmjmp(1);
			// The enemy starts at 100 with speed -3. After 60 steps it rests at 16 with speed 10.
			Assert.Equal(16, enemy[2 + stride]);
			Assert.Equal(10, enemy[13 + stride]);
			Title();
		}

		[Fact]
		public void DemoPlayRunsTheBuiltInReplayToTheClear()
		{
			Unlock(1, 1);
			// Menu entry 4 plays the built-in replay_0_1, which holds Right from the first frame.
			Menu(4);
			ReplaysToTheClearWithoutRecords();
		}
	}
}
