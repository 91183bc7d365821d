/*
 * Placeholder combo box item subclass that adds nothing and passes both constructor arguments to
 * its base.
 */
using System;
using C2ExchangeMigration.Common.Settings.Automatch;

namespace ExchangeMigration.Console.Models
{
	internal class ComboBoxItemPlaceholderCustomModel : ComboBoxItemPlaceholderModel
	{
		public ComboBoxItemPlaceholderCustomModel(string strDisplayName, PlaceholderComplex complex)
			: base(strDisplayName, complex)
		{
		}
	}
}
