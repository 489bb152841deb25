/*
 * Groups the console's inspector-editable options, an animation curve, three feature toggles and
 * an optional skin and font, into one value Unity can serialize and show in the inspector.
 */
using UnityEngine;
using System;

namespace DevConsole
{
	[Serializable]
	struct Settings
	{
		public AnimationCurve curve;
		[Tooltip("When checked, logs from the Debug class and exceptions will be printed to the Console")]
		public bool showDebugLog;
		[Tooltip("Wether or not to add the built-in commands")]
		public bool defaultCommands;
		[Tooltip("Log additional errors information")]
		public bool logVerbose;
		[Tooltip("If none is set, the default one will be used")]
		public GUISkin skin;
		[Tooltip("If none is set, the default one will be used")]
		public Font font;
	}
}
