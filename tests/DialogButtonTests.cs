/*
 * Checks DialogButton through the example scene's PauseButton. A click counts only when the button
 * is both pressed and released over it, Android takes touches instead of the mouse, a hidden
 * button raises nothing, and Start scales the button to the screen.
 */
using UnityEngine;
using Xunit;

public class DialogButtonTests : Fresh {
	private int clicks;

	DialogButton PauseButton() {
		Level.Load(0);
		DialogButton button = Level.Find<DialogButton>("PauseButton");
		button.TouchDown_Click_Event += sender => clicks++;
		return button;
	}

	static void Touch(Vector3 at, TouchPhase phase) {
		// A touch is fed by replacing the whole touches array, taking x and y from the button's
		// position, and then one frame reads it.
		Input.touches = new[] { new Touch { position = new Vector2(at.x, at.y), phase = phase } };
		PlayerLoop.Frame(Level.Step);
	}

	[Fact]
	public void MouseClickCountsOnlyWhenReleasedOverTheButton() {
		Vector3 at = PauseButton().transform.position;
		Level.Mouse(at, true);
		Level.Mouse(at, false);
		Assert.Equal(1, clicks);
		Level.Mouse(at, true);
		Level.Mouse(new Vector3(-500, -500, 0), false);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void OnAndroidTheClickComesFromTouches() {
		Vector3 at = PauseButton().transform.position;
		Application.platform = RuntimePlatform.Android;
		Level.Mouse(at, true);
		Level.Mouse(at, false);
		Assert.Equal(0, clicks);
		Touch(at, TouchPhase.Began);
		Touch(at, TouchPhase.Ended);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void AnInactiveButtonRaisesNothing() {
		PauseButton().SetActive(false);
		Level.Click("PauseButton");
		Assert.Equal(0, clicks);
	}

	[Theory]
	[InlineData(false, 1f)]
	[InlineData(true, 640f / 960 * 1920 / 1080)]
	public void StartScalesTheButtonToTheScreen(bool maintainAspectRation, float scaleY) {
		Screen.width = 1920;
		Screen.height = 1080;
		Level.Load(0);
		DialogButton button = Level.Button("Extra", null);
		button.maintainAspectRation = maintainAspectRation;
		PlayerLoop.Frame(Level.Step);
		Assert.Equal(640f / 960 * 1920 / 1080, button.transform.localScale.x, 4);
		Assert.Equal(scaleY, button.transform.localScale.y, 4);
	}
}
