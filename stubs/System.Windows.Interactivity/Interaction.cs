// Stands in for System.Windows.Interactivity.Interaction (Blend SDK): the attached Triggers collection.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        // Registered under another name than "Triggers", so that XAML goes through GetTriggers, which creates the collection.
        static readonly DependencyProperty ShadowTriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(FreezableCollection<EventTrigger>), typeof(Interaction));

        /// <summary>
        /// The element's triggers; each trigger added is attached to the element. The collection is held as a
        /// property value of the element, so bindings inside it resolve against the element's DataContext.
        /// </summary>
        public static FreezableCollection<EventTrigger> GetTriggers(DependencyObject obj)
        {
            var triggers = (FreezableCollection<EventTrigger>)obj.GetValue(ShadowTriggersProperty);
            if (triggers == null)
            {
                triggers = new FreezableCollection<EventTrigger>();
                ((INotifyCollectionChanged)triggers).CollectionChanged += (sender, e) =>
                {
                    if (e.NewItems != null)
                    {
                        foreach (EventTrigger trigger in e.NewItems)
                        {
                            trigger.Attach(obj);
                        }
                    }
                };
                obj.SetValue(ShadowTriggersProperty, triggers);
            }
            return triggers;
        }
    }
}
