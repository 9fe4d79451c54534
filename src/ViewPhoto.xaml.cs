namespace newDiary {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using System;
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("F:\\New Project\\newDiary_Backup_Image_PopUp\\newDiary\\newDiary\\ViewPhoto.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public class ViewPhoto : PopupPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private Image imgDisplay;
        
        public ViewPhoto(string imgUrl) {
            this.InitializeComponent();
            if ((imgUrl != null)) {
                imgDisplay.Source = ((ImageSource)(imgUrl));
            }
        }
        
        private void OnClose(object sender, System.EventArgs e) {
            PopupNavigation.PopAsync(true);
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
            if (((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) 
                        && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null))) {
                this.__InitComponentRuntime();
                return;
            }
            Image image;
            StackLayout stackLayout;
            Frame frame;
            StackLayout innerLayout;
            ViewPhoto page = this;
            Xamarin.Forms.Internals.INameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(page, nameScope);
            Xamarin.Forms.Internals.NameScope.SetNameScope(image = new global::Xamarin.Forms.Image(), nameScope);
            Xamarin.Forms.Internals.NameScope.SetNameScope(innerLayout = new global::Xamarin.Forms.StackLayout(), nameScope);
            Xamarin.Forms.Internals.NameScope.SetNameScope(frame = new global::Xamarin.Forms.Frame(), nameScope);
            Xamarin.Forms.Internals.NameScope.SetNameScope(stackLayout = new global::Xamarin.Forms.StackLayout(), nameScope);
            nameScope.RegisterName("imgDisplay", image);
            imgDisplay = image;
            stackLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            stackLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            frame.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            frame.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0));
            image.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 300D);
            image.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 300D);
            image.SetValue(global::Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
            innerLayout.Children.Add(image);
            frame.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, innerLayout);
            stackLayout.Children.Add(frame);
            page.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, stackLayout);
        }
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ViewPhoto));
            imgDisplay = this.FindByName<Image>("imgDisplay");
        }
    }
}
