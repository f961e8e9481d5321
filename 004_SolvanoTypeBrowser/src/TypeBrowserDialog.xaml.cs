/*
 * Dialog window whose view model does the browsing. The view model gets a callback that writes the
 * chosen type into SelectedType, so a caller reads SelectedType after ShowDialog returns true. The
 * overload that takes a type preselects that type's node.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Solvano.TypeBrowser
{
    /// <summary>
    /// Interaction logic for TypeBrowserDialog.xaml
    /// </summary>
    public partial class TypeBrowserDialog : Window
    {
        public TypeBrowserDialog(IDictionary<string, IEnumerable<Assembly>> toDisplay) : this(toDisplay, null)
        { 
        }

        public TypeBrowserDialog(IDictionary<string, IEnumerable<Assembly>> toDisplay, Type selectedType)
        {
            InitializeComponent();
            // A null type takes the view model constructor that skips preselection.
            if (selectedType != null)
            {
                DataContext = new TypeBrowserViewModel(this, value => SelectedType = value, toDisplay, selectedType);
                return;
            }
            DataContext = new TypeBrowserViewModel(this, value => SelectedType = value, toDisplay);
        }

        Type type;

        public Type SelectedType
        {
            get { return type; }
            set { type = value; }
        }
    }
}
