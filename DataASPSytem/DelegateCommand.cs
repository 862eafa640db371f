/*
 * Declares an empty public class, DelegateCommand, in the DataASPSytem namespace; it has no
 * members.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace DataASPSytem
{
    public class DelegateCommand
    {
    }
}
