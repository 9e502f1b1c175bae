/*
 * Lazily creates one FontManager, which loads its font from Resources on first access and caches
 * it afterward.
 */
using UnityEngine;

	public class FontManager
	{
		private Font myFont;

		private static FontManager instance;

		public static FontManager Instance ()
		{
			if (instance == null) {
				instance = new FontManager ();
			}
			return instance;
		}

		public Font MyFont {
			get {
				if (myFont == null) {
					myFont = Resources.Load ("Fonts/Defult/ZZGF", typeof(Font)) as Font;
				}
				return myFont;
			}
		}
	}
