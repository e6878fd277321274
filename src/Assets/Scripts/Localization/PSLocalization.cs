using System.Collections.Generic;

namespace Ixlaria 
{
	// lets isolate localization into its own class
	public static class PSLocalization {
		public static StringLocalizer Localizer = null;

	    /// <summary>
	    /// The method that handles the localization of string objects.
	    /// </summary>
	    /// <param name="pkg">Package or Group name for the string.</param>
	    /// <param name="key">Key name used to give each string an identifier.</param>
	    /// <param name="replacements">
	    /// Optional data set to allow for substitution of items in the string.
	    /// </param>
	    public delegate string StringLocalizer(string pkg, string key, Dictionary<string, object> replacements = null);

		/// <summary>
		/// With no Localizer assigned this returns an empty string rather than the key, so text
		/// stays blank until one is set.
		/// </summary>
		public static string Localize(string pkg, string key, Dictionary<string, object> replacements = null) {
			if (Localizer != null) {
				return Localizer(pkg, key, replacements);
			}

			return string.Empty;
	    }
	}
}
