/*
 * Rebuilds a StackLayout's children from a bound collection and a template. Any change to either
 * property clears every child and creates one view per item, each bound to its item. Only
 * assigning ItemsSource or ItemTemplate runs the rebuild; the collection itself is not observed
 * here.
 */
using System.Collections;
using Xamarin.Forms;

namespace SeldaLio.Controls
{
    /// <summary>
    /// A StackLayout with one child per item of ItemsSource, made from ItemTemplate. A template that
    /// gives a ViewCell adds the cell's View.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        /// <summary>
        /// Setting either property calls Populate even while the other is still null, so the first
        /// of the pair clears the children and returns, and the second builds them.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        void Populate()
        {
            // Clearing first means a null source or template leaves the layout empty rather than
            // showing stale children.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                // A template may return a ViewCell, as ListView templates do, or a View; any other
                // content type throws InvalidCastException at this cast.
                var view = content is ViewCell cell ? cell.View : (View)content;
                // Bindings inside the template resolve against this item, not against the
                // RepeaterView's own context.
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
