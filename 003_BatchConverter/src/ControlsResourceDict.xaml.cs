/*
 * Gives a XAML resource dictionary a code-behind type whose constructor does no work.
 */
using System.Windows;

namespace BatchConverter
{
    public partial class ControlsResourceDict : ResourceDictionary
    {
        public ControlsResourceDict()
        {
        }
    }
}
