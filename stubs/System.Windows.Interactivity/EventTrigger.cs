// Stands in for System.Windows.Interactivity.EventTrigger (Blend SDK): runs its actions when the named event fires.
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public class EventTrigger : Animatable
    {
        static readonly DependencyPropertyKey ActionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Actions", typeof(FreezableCollection<TriggerAction>), typeof(EventTrigger), new PropertyMetadata(null));

        DependencyObject associatedObject;
        string eventName;

        public EventTrigger()
        {
            // Held as a property value, so the actions inherit the element's DataContext through this trigger.
            SetValue(ActionsPropertyKey, new FreezableCollection<TriggerAction>());
        }

        public FreezableCollection<TriggerAction> Actions
        {
            get { return (FreezableCollection<TriggerAction>)GetValue(ActionsPropertyKey.DependencyProperty); }
        }

        /// <summary>
        /// Name of the associated element's event; XAML may set it before or after the trigger is attached.
        /// </summary>
        public string EventName
        {
            get { return eventName; }
            set
            {
                eventName = value;
                Subscribe();
            }
        }

        internal void Attach(DependencyObject element)
        {
            associatedObject = element;
            Subscribe();
        }

        void Subscribe()
        {
            if (associatedObject == null || eventName == null)
            {
                return;
            }
            EventInfo eventInfo = associatedObject.GetType().GetEvent(eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException("Event '" + eventName + "' not found on " + associatedObject.GetType().Name);
            }
            MethodInfo handler = typeof(EventTrigger).GetMethod("OnEvent", BindingFlags.Instance | BindingFlags.NonPublic);
            eventInfo.AddEventHandler(associatedObject, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        void OnEvent(object sender, EventArgs eventArgs)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(eventArgs);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventTrigger();
        }
    }
}
