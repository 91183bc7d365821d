/*
 * Represents a combo box item that runs a command and also carries a placeholder view type, fixed
 * at construction, plus a settable placeholder collection that starts empty.
 */
using C2ExchangeMigration.Common.Settings.Automatch;
using ExchangeMigration.Console.Models;
using System;

namespace ExchangeMigration.Console.ViewModels
{
	internal class ComboBoxItemPlaceholderCommandModel : ComboBoxItemCommandModel
	{
		public PlaceholderViewType ViewType { get; private set; }
		public PlaceholdersCollection Sentence { get; set; }

		public ComboBoxItemPlaceholderCommandModel(PlaceholderViewType viewType, string strDisplayName, Action command)
			: base(strDisplayName, command)
		{
			ViewType = viewType;
			Sentence = new PlaceholdersCollection();
		}
	}
}
