// Stand-in for the UI library (MaterialUI): a screen manager that shows one screen at a time.
namespace MaterialUI
{
	using UnityEngine;

	public class ScreenManager : MonoBehaviour
	{
		public MaterialScreen[] screens;
		public MaterialScreen currentScreen;

		/// <summary>
		/// Hides the current screen, then shows screens[index] and makes it current.
		/// </summary>
		public void Set( int index )
		{
			if ( currentScreen )
				currentScreen.Hide();
			screens[index].gameObject.SetActive( true );
			currentScreen = screens[index];
		}
	}

	public class MaterialScreen : MonoBehaviour
	{
		public void Hide()
		{
			gameObject.SetActive( false );
		}
	}
}
