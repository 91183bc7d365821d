/*
 * Declares two picker dialogs; the container picker returns its result as a string.
 */
using C2Wpf.Common;
using System;
using System.Windows.Controls;

namespace ExchangeMigration.Console.Services
{
    interface IPickerService
    {
        AdPickerResult ShowAdPicker(bool bShowUsers);
        string ShowADContainerPicker();
    }
}
