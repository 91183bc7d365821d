/*
 * Combo box item that pairs a display name, which is handed to the base item, with a settable
 * placeholder value from the automatch settings.
 */
using System;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Common;

namespace ExchangeMigration.Console.Models
{
	public class ComboBoxItemPlaceholderModel : ComboBoxItemModel
	{
		public PlaceholderComplex Placeholder { get; set; }

		public ComboBoxItemPlaceholderModel(string strDisplayName, PlaceholderComplex placeholder) : base(strDisplayName)
		{
			Placeholder = placeholder;
		}
	}
}
