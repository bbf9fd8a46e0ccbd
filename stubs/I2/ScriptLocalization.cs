// Stand-in for I2 Localization: ScriptLocalization, the generated term accessors the scripts use.
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		// The translation of a term, or the term itself when the table has none.
		public static string Get(string Term) => LocalizationManager.GetTranslation(Term) ?? Term;

		public static class Button
		{
			public static string Abort => Get("Button/Abort");
		}
	}
}
