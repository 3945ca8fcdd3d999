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
            Label part1 = new Label
            {
                Text = msg,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Styles.AttributionSize
            };

            Label privacy = new Label
            {
                Text = "Privacy",
                TextColor = Color.Blue,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Styles.AttributionSize
            };
            privacy.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    Device.OpenUri(new System.Uri("http://www.mapvendor.example/about/topic?id=privacy"));

                })
            });

            // This label reads "Data" and opens the data agreement; the variable name does not
            // match its text.
            Label termsOfUse = new Label
            {
                Text = "Data",
                TextColor = Color.Blue,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Styles.AttributionSize
            };

            termsOfUse.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    Device.OpenUri(new System.Uri("https://www.routepartner.example/data-agreement/"));
                })
            });

            // This label reads "Terms of Use" and opens the terms page; the variable name does not
            // match its text.
            Label data = new Label
            {
                Text = "Terms of Use",
                TextColor = Color.Blue,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Styles.AttributionSize
            };

            data.GestureRecognizers.Add(new TapGestureRecognizer()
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
                        part1,
                        new StackLayout 
                    { 
                        HorizontalOptions = LayoutOptions.Center, 
                        VerticalOptions = LayoutOptions.Center, 
                        Orientation = StackOrientation.Horizontal,
                        Children = {
                            termsOfUse,
                            new Label (){Text = " & ", FontSize = Styles.AttributionSize, VerticalOptions = LayoutOptions.Center},
                            privacy,
                            new Label(){Text = " & ", FontSize = Styles.AttributionSize, VerticalOptions = LayoutOptions.Center},
                            data
                        }
                    },
                        new BoxView { MinimumHeightRequest = 10 }
                    }
            };
            return layout;
        }
    }
}
