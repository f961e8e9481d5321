/*
 * Holds one generic parameter slot of a TypeNode. GenericType starts as the parameter itself and
 * can be replaced by a concrete type, raising change notification so bound views refresh. Parent
 * links back to the owning TypeNode so its closed type can be rebuilt.
 */
using System;
using System.ComponentModel;

namespace Solvano.TypeBrowser
{
    public class GenericTypeWrapper : INotifyPropertyChanged
    {
        public GenericTypeWrapper(TypeNode parent)
        {
            Parent = parent;
        }

        private Type genericType;

        public Type GenericType
        {
            get { return genericType; }
            set
            {
                genericType = value;
                On_PropertyChanged("GenericType");
            }
        }

        public string Name { get; set; }

        protected void On_PropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        public TypeNode Parent { get; private set; }
    }
}
