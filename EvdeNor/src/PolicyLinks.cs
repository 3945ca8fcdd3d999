/*
 * Supplies the app's footer of policy links by overriding the shared PolicyLinks base. Get builds
 * fresh labels and tap handlers on every call, so each returned view is independent and nothing is
 * kept between calls. Each link's tap passes a fixed web address to Device.OpenUri, which hands it
 * to the platform to open.
 */
namespace EvdeNor
{
    using GalleRia.UI;
    using Xamarin.Forms;
    using System;

    public class PolicyLinks : GalleRia.UI.PolicyLinks
    {
        /// <summary>
        /// Builds a footer: the message centred on top, a row of three tappable links, and a spacer
        /// box.
        /// </summary>
        public override View Get(string msg)
        {
            // Centring both the label and its text keeps a short message in the middle and also
            // centres each line of a message that wraps.
            Label message = new Label
            {
                Text = msg,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Styles.AttributionSize
            };

            // The three link labels share blue bold text at the attribution size, so they read as
            // links. Vertical centring keeps them level with the " & " separators in the
            // horizontal row.
            Label privacy = new Label
            {
                Text = "Privacy",
                TextColor = Color.Blue,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Styles.AttributionSize
            };
            // A Label has no click event of its own, so a TapGestureRecognizer whose Command runs
            // on each tap makes the text act as a link.
            privacy.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    Device.OpenUri(new System.Uri("http://www.mapvendor.example/about/topic?id=privacy"));

                })
            });

            Label data = new Label
            {
                Text = "Data",
                TextColor = Color.Blue,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Styles.AttributionSize
            };

            data.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    Device.OpenUri(new System.Uri("https://www.routepartner.example/data-agreement/"));
                })
            });

            Label termsOfUse = new Label
            {
                Text = "Terms of Use",
                TextColor = Color.Blue,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Styles.AttributionSize
            };

            termsOfUse.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    Device.OpenUri(new System.Uri("http://www.mapvendor.example/about/topic?id=termsofuse"));
                })
            });

            // Links appear in the order Data, Privacy, Terms of Use, separated by " & " labels.
            StackLayout layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                    {
                        message,
                        new StackLayout 
                    { 
                        HorizontalOptions = LayoutOptions.Center, 
                        VerticalOptions = LayoutOptions.Center, 
                        Orientation = StackOrientation.Horizontal,
                        Children = {
                            data,
                            new Label (){Text = " & ", FontSize = Styles.AttributionSize, VerticalOptions = LayoutOptions.Center},
                            privacy,
                            new Label(){Text = " & ", FontSize = Styles.AttributionSize, VerticalOptions = LayoutOptions.Center},
                            termsOfUse
                        }
                    },
                        new BoxView { MinimumHeightRequest = 10 }
                    }
            };
            // The caller gets a new layout each time and places it. The trailing BoxView adds some
            // space below the link row.
            return layout;
        }
    }
}
