/*
 * Drives the tutorial panel through simulated frames and taps, then checks which screen is active
 * and which sprite set each locale loads. Each test sets LANG, builds the scene, and advances time
 * in fixed 0.1 second frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static TutorialPanel Start( string lang )
	{
		// LANG is set before Build so that the built panel picks its sprites under that locale.
		Environment.SetEnvironmentVariable( "LANG", lang );
		return TutorialScene.Build();
	}

	static void Frames( int count )
	{
		for ( int i = 0; i < count; i++ )
			Engine.Frame( 0.1f );
	}

	[Fact]
	public void ShowsTheIntroThenCyclesScreensOnTaps()
	{
		TutorialPanel panel = Start( "en_US.UTF-8" );
		MaterialUI.ScreenManager manager = panel.screenManager;
		Action<int> shows = index =>
		{
			Assert.Same( manager.screens[index], manager.currentScreen );
			Assert.True( manager.currentScreen.gameObject.activeSelf );
		};
		Assert.Equal( new[] { "en1", "en2", "en3" }, panel.images.Select( i => i.sprite.name ) );

		Frames( 1 );
		shows( 0 );
		Assert.False( panel.selectionBox.activeSelf );
		// 41 frames is 4.1 seconds, by which point the intro must be gone, with screen 1 up 3.1
		// seconds later.
		Frames( 41 );
		Assert.False( manager.screens[0].gameObject.activeSelf );
		Frames( 31 );
		shows( 1 );
		panel.OnClick();
		shows( 1 );
		Assert.False( panel.selectionBox.activeSelf );
		Frames( 6 );
		Assert.True( panel.selectionBox.activeSelf );

		panel.OnClick();
		shows( 2 );
		panel.OnClick();
		shows( 2 );
		Frames( 6 );
		panel.OnClick();
		shows( 3 );
		Frames( 6 );
		// A tap past the last screen goes back to screen 1, not to the intro.
		panel.OnClick();
		shows( 1 );
	}

	[Fact]
	public void PutsTheJapaneseSpritesUnderAJapaneseLocale()
	{
		TutorialPanel panel = Start( "ja_JP.UTF-8" );
		Assert.Equal( new[] { "ja1", "ja2", "ja3" }, panel.images.Select( i => i.sprite.name ) );
	}
}
