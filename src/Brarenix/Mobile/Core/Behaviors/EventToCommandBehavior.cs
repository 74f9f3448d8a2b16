/*
 * Lets XAML turn any event of a visual element into a command call. When the behavior is attached,
 * it finds the event by name through reflection, creates a delegate of that event's handler type
 * pointing at OnEvent, and subscribes it. When it is detached, it unsubscribes. It copies the
 * element's binding context, and follows later changes to it, so the Command binding resolves
 * against the page's view model.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarenix.Mobile.Core.Behaviors
{
    /// <summary>
    /// Runs Command when the element raises the event named EventName, with the event's arguments
    /// passed through Converter (no parameter without one). The command binds against the
    /// element's binding context.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private VisualElement element;
        private EventInfo eventInfo;
        private Delegate handler;

        public string EventName { get; set; }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IValueConverter Converter { get; set; }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            element = bindable;
            // A behavior does not inherit its element's binding context, so without this copy the
            // Command binding would stay empty.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            // EventName must name a public event of the element's runtime type; otherwise
            // eventInfo is null and the next lines fail.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            // The delegate and event are kept in fields so that OnDetachingFrom can remove exactly
            // this handler.
            handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent))
                .CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = element.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            // Without a Converter, the parameter is null, and the command still runs if it can
            // execute with null.
            var parameter = Converter?.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentCulture);
            if (Command?.CanExecute(parameter) == true)
                Command.Execute(parameter);
        }
    }
}
