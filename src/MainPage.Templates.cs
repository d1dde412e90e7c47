/*
 * Builds the row layouts for the page's list views in code rather than XAML. LoadItemTemplates
 * gives each list a DataTemplate whose factory method runs for each cell the list creates. School
 * news and album rows combine an image with text, and the other five lists show only a title. The
 * album factory is an instance method because it reads a Style from the page or application
 * resources through FindStyle.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace pridelia
{
    public partial class MainPage : ContentPage
    {
        private void LoadItemTemplates()
        {
            // Only this list uses the image-and-abstract layout; the next five share the
            // title-only cell.
            schoolNews.ItemTemplate = new DataTemplate(CreateNewsCell);
            quranNews.ItemTemplate = new DataTemplate(CreateTitleCell);
            eduNews.ItemTemplate = new DataTemplate(CreateTitleCell);
            sportNews.ItemTemplate = new DataTemplate(CreateTitleCell);
            kidNews.ItemTemplate = new DataTemplate(CreateTitleCell);
            itNews.ItemTemplate = new DataTemplate(CreateTitleCell);
            albumsView.ItemTemplate = new DataTemplate(CreateAlbumCell);
        }

        private static object CreateNewsCell()
        {
            var thumbnail = new Image
            {
                StyleClass = new List<string> { "Image" }
            };
            // OneTime bindings read the item's property once when the cell gets its binding
            // context, so later changes to the item do not reach the row.
            thumbnail.SetBinding(Image.SourceProperty, "Thumbnail", BindingMode.OneTime);

            var title = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                StyleClass = new List<string> { "Title" }
            };
            title.SetBinding(Label.TextProperty, "Title", BindingMode.OneTime);

            var summary = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                StyleClass = new List<string> { "Abstract" }
            };
            summary.SetBinding(Label.TextProperty, "Abstract", BindingMode.OneTime);

            var texts = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            texts.Children.Add(title);
            texts.Children.Add(summary);

            // Horizontal row: the thumbnail sits on the left and the title and abstract stack sit
            // to its right.
            var box = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                StyleClass = new List<string> { "Box" },
                Padding = new Thickness(10)
            };
            box.Children.Add(thumbnail);
            box.Children.Add(texts);

            return new ViewCell { View = box };
        }

        private static object CreateTitleCell()
        {
            var title = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5)
            };
            title.SetBinding(Label.TextProperty, "Title", BindingMode.OneTime);

            return new ViewCell { View = title };
        }

        private object CreateAlbumCell()
        {
            var icon = new Image
            {
                StyleClass = new List<string> { "Icon" }
            };
            // Unlike the other bindings here, this one uses the property's default mode, so a
            // thumbnail that changes later can update the icon.
            icon.SetBinding(Image.SourceProperty, "Thumbnail");

            var caption = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                StyleClass = new List<string> { "Caption" }
            };
            caption.SetBinding(Label.TextProperty, "Ftitle", BindingMode.OneTime);

            var year = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                Style = FindStyle("DateLabel")
            };
            year.SetBinding(Label.TextProperty, "Year", BindingMode.OneTime);

            var box = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                StyleClass = new List<string> { "AlbumBox" },
                Padding = new Thickness(10)
            };
            box.Children.Add(icon);
            box.Children.Add(caption);
            box.Children.Add(year);

            return new ViewCell { View = box };
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked first, so a page-level "DateLabel" overrides one defined
            // in the application.
            if (Resources != null && Resources.TryGetValue(key, out var local))
                return local as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var shared))
                return shared as Style;
            return null;
        }
    }
}
