/*
 * Turns any event of a view, chosen by name, into a call of a bound ICommand. On attach it copies
 * the view's binding context and follows later changes, so a Command binding resolves against the
 * view's data. It then looks the event up by reflection and adds a handler built from OnEvent, and
 * detaching removes that same handler.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Ralviren.Behaviors
{
    /// <summary>
    /// Executes Command with the event's args whenever the named event of the view is raised.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Kept from attach so that detaching removes exactly the delegate that was added.
        /// </summary>
        EventInfo eventInfo;
        Delegate handler;

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            // Behaviors don't inherit the view's BindingContext, so the Command binding follows it here.
            BindingContext = view.BindingContext;
            view.BindingContextChanged += OnBindingContextChanged;
            // EventName is read only here, so it must be set before the behavior is attached.
            eventInfo = view.GetType().GetRuntimeEvent(EventName);
            // OnEvent is bound to this instance in the event's own handler type; its object
            // parameters accept the sender and any reference-type args.
            handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(view, handler);
        }

        protected override void OnDetachingFrom(View view)
        {
            eventInfo.RemoveEventHandler(view, handler);
            view.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(view);
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((View)sender).BindingContext;
        }

        void OnEvent(object sender, object args)
        {
            if (Command != null && Command.CanExecute(args))
            {
                Command.Execute(args);
            }
        }
    }
}
