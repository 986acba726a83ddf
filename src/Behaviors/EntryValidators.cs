/*
 * Colors an Entry's text red while its non-empty text fails a check that each subclass supplies,
 * here Validator's email and phone rules. The base class hooks TextChanged when attached and
 * unhooks it when detached. On each change it saves the current colour before turning the text
 * red, and puts that colour back once the text passes or is cleared.
 */
using Ralviren.Helpers;
using Xamarin.Forms;

namespace Ralviren.Behaviors
{
    /// <summary>
    /// Marks an entry's text red while it is not empty and not valid.
    /// </summary>
    public abstract class EntryValidator : Behavior<Entry>
    {
        /// <summary>
        /// The colour to restore, saved only on the change into red.
        /// </summary>
        Color validColor;

        protected abstract bool IsValid(string text);

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            bool invalid = !string.IsNullOrEmpty(e.NewTextValue) && !IsValid(e.NewTextValue);
            if (invalid && entry.TextColor != Color.Red)
            {
                validColor = entry.TextColor;
                entry.TextColor = Color.Red;
            }
            else if (!invalid && entry.TextColor == Color.Red)
            {
                entry.TextColor = validColor;
            }
        }
    }

    public class EmailValidator : EntryValidator
    {
        protected override bool IsValid(string text) => Validator.IsValidEmail(text);
    }

    public class PhoneValidator : EntryValidator
    {
        protected override bool IsValid(string text) => Validator.IsValidPhone(text);
    }
}
