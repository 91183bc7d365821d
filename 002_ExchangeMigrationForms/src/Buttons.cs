/*
 * Lists two button choices: a single OK, or Yes, No and Cancel.
 */
using System.Windows.Forms;

namespace ExchangeMigration.Forms
{
    public enum Buttons
    {
        OK,
        YesNoCancel,
    }
}
