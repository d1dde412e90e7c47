// Stand-in for Xamarin.Forms: the element tree, bindings, pages, navigation and the application.
// No drawing: stubs/Droid shows the tree as text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public class BindableProperty
    {
        public BindableProperty(string propertyName) { PropertyName = propertyName; }

        public string PropertyName { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }

        public string Name { get; }
    }

    public class Element
    {
        private object bindingContext;
        private readonly List<(string Property, string Path)> bindings = new List<(string, string)>();
        internal readonly Dictionary<string, object> attached = new Dictionary<string, object>();

        public Element Parent { get; internal set; }

        public string StyleId { get; set; }

        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        public object BindingContext
        {
            get { return bindingContext; }
            set
            {
                bindingContext = value;
                foreach (var binding in bindings)
                    ApplyBinding(binding.Property, binding.Path);
                foreach (var child in LogicalChildren)
                    child.BindingContext = value;
            }
        }

        /// <summary>
        /// The mode argument is ignored, and a binding is applied only here or when BindingContext
        /// is set. Unlike Xamarin.Forms, later changes to the source property are not followed.
        /// </summary>
        public void SetBinding(BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default)
        {
            bindings.Add((targetProperty.PropertyName, path));
            if (bindingContext != null)
                ApplyBinding(targetProperty.PropertyName, path);
        }

        private void ApplyBinding(string property, string path)
        {
            // Only "." or a single property name resolves; Xamarin.Forms also accepts dotted paths
            // and indexers, which here find no property and pass null on.
            object value = path == "." ? bindingContext : bindingContext?.GetType().GetProperty(path)?.GetValue(bindingContext);
            var target = GetType().GetProperty(property);
            target.SetValue(this, XamlConverter.Convert(value, target.PropertyType));
        }

        internal T Adopt<T>(T child) where T : Element
        {
            if (child != null)
            {
                child.Parent = this;
                if (bindingContext != null && child.bindingContext == null)
                    child.BindingContext = bindingContext;
            }
            return child;
        }
    }

    /// <summary>A list whose items become children of its owner.</summary>
    public class ElementList<T> : Collection<T> where T : Element
    {
        private readonly Element owner;

        public ElementList(Element owner) { this.owner = owner; }

        protected override void InsertItem(int index, T item) => base.InsertItem(index, owner.Adopt(item));
    }

    public class VisualElement : Element
    {
        private Style style;
        private ResourceDictionary resources;

        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public double Opacity { get; set; } = 1;
        public double HeightRequest { get; set; } = -1;
        public double WidthRequest { get; set; } = -1;
        public Color BackgroundColor { get; set; } = Color.Default;
        public FlowDirection FlowDirection { get; set; }
        public IList<string> StyleClass { get; set; }
        public ResourceDictionary Resources { get { return resources ?? (resources = new ResourceDictionary()); } set { resources = value; } }

        public Style Style
        {
            get { return style; }
            // Setters are copied once, when the style is assigned. Unlike Xamarin.Forms, assigning
            // another style does not undo the earlier style's values.
            set
            {
                style = value;
                if (value == null)
                    return;
                foreach (var setter in value.Setters)
                {
                    var property = GetType().GetProperty(setter.Property.PropertyName);
                    property.SetValue(this, XamlConverter.Convert(setter.Value, property.PropertyType));
                }
            }
        }
    }

    public class View : VisualElement
    {
        public Thickness Margin { get; set; }
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        /// <summary>
        /// Holds only tap recognizers, whereas Xamarin.Forms' GestureRecognizers is a list of
        /// IGestureRecognizer.
        /// </summary>
        public IList<TapGestureRecognizer> GestureRecognizers { get; } = new List<TapGestureRecognizer>();
    }

    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout() { Children = new ElementList<T>(this); }

        public IList<T> Children { get; }

        public override IEnumerable<Element> LogicalChildren => Children;
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
    }

    public class FlexLayout : Layout<View>
    {
        public FlexWrap Wrap { get; set; }
        public FlexJustify JustifyContent { get; set; }
    }

    public class Grid : Layout<View>
    {
        public double RowSpacing { get; set; }
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static void SetRow(Element view, int value) => view.attached["Grid.Row"] = value;
    }

    public class RowDefinition { public GridLength Height { get; set; } = GridLength.Star; }

    public class ColumnDefinition { public GridLength Width { get; set; } = GridLength.Star; }

    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        private View content;

        public View Content { get { return content; } set { content = Adopt(value); } }

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    [ContentProperty("Content")]
    public class Frame : Layout
    {
        private View content;

        public View Content { get { return content; } set { content = Adopt(value); } }

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
    }

    public class Page : VisualElement
    {
        public INavigation Navigation => new PageNavigation(this);

        /// <summary>
        /// Reports the alert as text and completes at once; in Xamarin.Forms the task completes
        /// when the user dismisses the dialog.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Host.Report($"alert: {title}{message} [{cancel}]");
            return Task.CompletedTask;
        }

        protected virtual void OnAppearing() { }

        protected virtual void OnDisappearing() { }

        protected virtual bool OnBackButtonPressed() => false;

        public virtual void SendAppearing() => OnAppearing();

        public virtual void SendDisappearing() => OnDisappearing();

        public bool SendBackButtonPressed() => OnBackButtonPressed();
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        private View content;

        public View Content { get { return content; } set { content = Adopt(value); } }

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public class NavigationPage : Page
    {
        internal readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root) { stack.Add(Adopt(root)); }

        public Page CurrentPage => stack[stack.Count - 1];

        public override IEnumerable<Element> LogicalChildren => stack;

        public override void SendAppearing() => CurrentPage.SendAppearing();

        public override void SendDisappearing() => CurrentPage.SendDisappearing();

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage.SendBackButtonPressed())
                return true;
            if (stack.Count == 1)
                return false;
            Navigation.PopAsync();
            return true;
        }

        public static void SetHasNavigationBar(Element page, bool value) => page.attached["NavigationPage.HasNavigationBar"] = value;
    }

    internal class PageNavigation : INavigation
    {
        private readonly Page page;

        public PageNavigation(Page page) { this.page = page; }

        private NavigationPage Owner()
        {
            for (Element e = page; e != null; e = e.Parent)
                if (e is NavigationPage navigationPage)
                    return navigationPage;
            throw new InvalidOperationException("PushAsync and PopAsync need a NavigationPage.");
        }

        public Task PushAsync(Page newPage)
        {
            var owner = Owner();
            owner.CurrentPage.SendDisappearing();
            owner.stack.Add(owner.Adopt(newPage));
            newPage.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            var owner = Owner();
            if (owner.stack.Count == 1)
                return Task.FromResult<Page>(null);
            var top = owner.CurrentPage;
            owner.stack.Remove(top);
            top.SendDisappearing();
            owner.CurrentPage.SendAppearing();
            return Task.FromResult(top);
        }

        public Task PushModalAsync(Page modal)
        {
            var app = Application.Current;
            app.VisiblePage.SendDisappearing();
            app.modalStack.Add(modal);
            modal.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        /// <summary>
        /// The animated flag is ignored, and the page events fire synchronously.
        /// </summary>
        public Task<Page> PopModalAsync(bool animated)
        {
            var app = Application.Current;
            if (app.modalStack.Count == 0)
                return Task.FromResult<Page>(null);
            var modal = app.modalStack[app.modalStack.Count - 1];
            app.modalStack.Remove(modal);
            modal.SendDisappearing();
            app.VisiblePage.SendAppearing();
            return Task.FromResult(modal);
        }
    }

    public class Application : Element
    {
        private Page mainPage;
        private ResourceDictionary resources;
        internal readonly List<Page> modalStack = new List<Page>();

        public Application() { Current = this; }

        public static Application Current { get; set; }

        public ResourceDictionary Resources { get { return resources ?? (resources = new ResourceDictionary()); } set { resources = value; } }

        /// <summary>Set when the app asked to end; the host stops.</summary>
        public bool QuitRequested { get; private set; }

        public Page MainPage
        {
            get { return mainPage; }
            set
            {
                Page old = modalStack.Count == 0 ? mainPage : null;
                modalStack.Clear();
                mainPage = value;
                old?.SendDisappearing();
                value.SendAppearing();
            }
        }

        /// <summary>The page on top: the last modal page, else the main page (a NavigationPage's current page).</summary>
        public Page VisiblePage
        {
            get
            {
                Page top = modalStack.Count > 0 ? modalStack[modalStack.Count - 1] : mainPage;
                return top is NavigationPage navigationPage ? navigationPage.CurrentPage : top;
            }
        }

        /// <summary>
        /// Only sets QuitRequested; Xamarin.Forms' Quit asks the platform to close the app.
        /// </summary>
        public void Quit() => QuitRequested = true;
    }
}
