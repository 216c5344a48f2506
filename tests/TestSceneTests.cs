/*
 * Runs the Test scene through Session and checks three things: the generator's grid, the sphere's
 * colour against bodies inside it, and the on-screen joystick slider. Fingers sets Input.touches
 * directly for one frame, which gives the cancelled and ended touch phases.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TestSceneTests {
	[Fact]
	public void TheGeneratorLaysFiveRowsOfFiveRedOrBlueCells() {
		using (Session s = new Session("", "Test")) {
			// Each cell prints one texture line in row-major order, so cells[row * 5 + column]
			// matches cellArray[row, column].
			string[] cells = s.Do("show").Split('\n').Where(l => l.Contains("Cell(Clone)")).ToArray();
			Assert.Equal(25, cells.Length);
			Assert.StartsWith("texture Cell(Clone) (5, 5, 138, 138)", cells[0]);
			// The corners at 5 and 577 give a 143-pixel step: 5 + 4 × 143 = 577, with 138-pixel
			// cells and 5-pixel gaps.
			Assert.StartsWith("texture Cell(Clone) (577, 577, 138, 138)", cells[24]);
			TestGenerator generator = s.Find<TestGenerator>("TestGenerator");
			for (int row = 0; row < 5; row++) {
				for (int column = 0; column < 5; column++) {
					Cell cell = generator.cellArray[row, column];
					// A red cell carries the Multiply action and value 0; a blue one has no action
					// and a value from 0 to 998.
					Assert.Contains(cell.type ? " Red " : " Blue ", cells[row * 5 + column]);
					if (cell.type) {
						Assert.Equal("Multiply", cell.cellAction);
						Assert.Equal(0, cell.cellValue);
					} else {
						Assert.Null(cell.cellAction);
						Assert.InRange(cell.cellValue, 0, 998);
					}
				}
			}
		}
	}

	[Fact]
	public void TheSphereIsRedOnlyWhileABodyOffLayerNineIsInIt() {
		using (Session s = new Session("", "Test")) {
			// The sphere starts white, is red at 4.5 s while a body is inside, and is white again
			// at 9.5 s with only IgnoredBody resting in it.
			Assert.Contains("Sphere at (0, 0, 0) scale (2, 2, 2) turn (0, 0, 0) color (1, 1, 1, 1)", s.Do("world"));
			Assert.Contains("Sphere at (0, 0, 0) scale (2, 2, 2) turn (0, 0, 0) color (1, 0, 0, 1)", s.Do("wait 4.5", "world"));
			string ignored = s.Do("wait 5", "world");
			Assert.Contains("IgnoredBody at (0, -0.93, 0)", ignored);
			Assert.Contains("Sphere at (0, 0, 0) scale (2, 2, 2) turn (0, 0, 0) color (1, 1, 1, 1)", ignored);
		}
	}

	[Fact]
	public void TheSliderFollowsALowerTouchWithinItsBordersAndSpringsBack() {
		using (Session s = new Session("", "Test")) {
			OnScreenJoystick joystick = s.Find<OnScreenJoystick>("Joystick");
			// A press low on the screen puts the slider under the finger: at 400, joystickData is
			// about 0.16.
			Assert.Contains("JoystickSlider (327.6, 60.2, 144.9, 99.1)", s.Do("down 400 100", "show"));
			Assert.Equal(0.16f, joystick.joystickData, 2);
			// At 700 the slider stops at its border at 507, and joystickData is near 0.97.
			Assert.Contains("JoystickSlider (507, 60.2, 144.9, 99.1)", s.Do("move 700 100", "show"));
			Assert.Equal(0.97f, joystick.joystickData, 2);
			// Moving up to 300 leaves the lower band and zeroes joystickData.
			s.Do("move 370 300");
			Assert.Equal(0, joystick.joystickData);
			// After release the slider springs back to 287.6 within a second.
			Assert.Contains("JoystickSlider (287.6, 60.2, 144.9, 99.1)", s.Do("up", "wait 1", "show"));
			// A press high on the screen, at 600 1000, leaves the slider where it is.
			s.Do("down 600 1000");
			Assert.Equal(287.6f, joystick.sliderX, 1);
			// A cancelled touch, and a finger lifted beside another one, release the slider too.
			s.Do("up", "down 200 100");
			Fingers(s, new Touch { position = new Vector2(200, 100), phase = TouchPhase.Canceled });
			Assert.Equal(287.6f, joystick.sliderX, 1);
			s.Do("down 200 100");
			Fingers(s, new Touch { position = new Vector2(200, 100), phase = TouchPhase.Ended }, new Touch { position = new Vector2(600, 1000), phase = TouchPhase.Stationary });
			Assert.Equal(287.6f, joystick.sliderX, 1);
		}
	}

	// One frame with these fingers, then a second with none.
	static void Fingers(Session s, params Touch[] touches) {
		// The touches are emptied after the frame so that the following wait runs with no finger
		// down.
		Input.touches = touches;
		s.host.Frames(1);
		Input.touches = new Touch[0];
		s.Do("wait 1");
	}
}
