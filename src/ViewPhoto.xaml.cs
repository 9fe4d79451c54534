/*
 * Popup page that shows one image in a fixed 300 by 300 frame. The view tree is loaded from XAML
 * at runtime when a provider exists, and otherwise built in code.
 */
namespace newDiary {
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using System;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class ViewPhoto : PopupPage {
        
        private Image imgDisplay;
        
        public ViewPhoto(string imgUrl) {
            this.InitializeComponent();
            // A null URL leaves the image without a source.
            if (imgUrl != null) {
                imgDisplay.Source = imgUrl;
            }
        }
        
        private void OnClose(object sender, System.EventArgs e) {
            // Closes the topmost popup page, with animation.
            PopupNavigation.PopAsync(true);
        }
        
        private void InitializeComponent() {
            if (Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null
                        && Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null) {
                this.__InitComponentRuntime();
                return;
            }
            Image image;
            StackLayout stackLayout;
            Frame frame;
            StackLayout innerLayout;
            ViewPhoto page = this;
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(page, nameScope);
            NameScope.SetNameScope(image = new Image(), nameScope);
            NameScope.SetNameScope(innerLayout = new StackLayout(), nameScope);
            NameScope.SetNameScope(frame = new Frame(), nameScope);
            NameScope.SetNameScope(stackLayout = new StackLayout(), nameScope);
            nameScope.RegisterName("imgDisplay", image);
            imgDisplay = image;
            stackLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            stackLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            frame.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
            frame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            image.SetValue(VisualElement.HeightRequestProperty, 300D);
            image.SetValue(VisualElement.WidthRequestProperty, 300D);
            image.SetValue(Image.AspectProperty, Aspect.AspectFill);
            innerLayout.Children.Add(image);
            frame.SetValue(ContentView.ContentProperty, innerLayout);
            stackLayout.Children.Add(frame);
            page.SetValue(ContentPage.ContentProperty, stackLayout);
        }
        
        private void __InitComponentRuntime() {
            Extensions.LoadFromXaml(this, typeof(ViewPhoto));
            imgDisplay = this.FindByName<Image>("imgDisplay");
        }
    }
}
