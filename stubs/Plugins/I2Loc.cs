// Stands in for the I2 Localization plug-in's LocalizedString (a term; with no translation source its text is the term).
using UnityEngine;

namespace I2.Loc
{
	[System.Serializable]
	public struct LocalizedString
	{
		[SerializeField] string mTerm;

		public static implicit operator string(LocalizedString s) { return s.mTerm; }
		public static implicit operator LocalizedString(string term) { return new LocalizedString { mTerm = term }; }
	}
}
