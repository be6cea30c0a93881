// Stand-in for the phone itself: it starts the app's launcher activity as Android does, then is
// the screen (the page on top, printed whenever the app is idle) and the finger (one command a
// line from standard input: type, tap, row, scan, back).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

namespace Android
{
    static class Device
    {
        static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            SynchronizationContext.SetSynchronizationContext(Looper.Main);
            try
            {
                var app = Assembly.LoadFrom(args[0]);
                // Android lets several activities be launchers and passes null to OnCreate on a
                // fresh start; here exactly one launcher type must exist, since Single throws
                // otherwise, and it always gets a new empty Bundle.
                var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                ((Activity)Activator.CreateInstance(launcher)).Create(new Bundle());
                Looper.Main.RunUntilIdle();
                Print();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    Console.WriteLine("> " + line);
                    Do(line.Split(' ', 2));
                    Looper.Main.RunUntilIdle();
                    Print();
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("app ended: " + (ex is TargetInvocationException ? ex.InnerException : ex));
                return 1;
            }
        }

        static void Do(string[] command)
        {
            var page = Platform.Current.Top;
            var words = command.Length > 1 ? command[1].Split(' ', 2) : new string[0];
            switch (command[0])
            {
                case "type":
                    // Unlike a finger on a screen, this finds the field by name through FindByName
                    // whether or not it is visible or enabled, and replaces its whole Text at once
                    // instead of typing key by key.
                    var input = Named<InputView>(page, words[0]);
                    if (input != null)
                    {
                        input.Text = words.Length > 1 ? words[1] : "";
                    }
                    break;
                case "tap":
                    Tap(page, command[1]);
                    break;
                case "row":
                    var list = Named<ListView>(page, words[0]);
                    int index = int.Parse(words[1]);
                    list?.NotifyRowTapped(index, ((ITemplatedItemsView<Cell>)list).TemplatedItems[index]);
                    break;
                case "scan":
                    if (page is ZXingScannerPage scanner)
                    {
                        scanner.Read(command[1]).Wait();
                    }
                    else
                    {
                        Console.WriteLine("no scanner page on top");
                    }
                    break;
                case "back":
                    Platform.Current.Back();
                    break;
                default:
                    Console.WriteLine("unknown command: " + command[0]);
                    break;
            }
        }

        static IEnumerable<Element> Visible(Element element) =>
            ((IElementController)element).LogicalChildren.Where(child => !(child is VisualElement view) || view.IsVisible);

        static T Named<T>(Page page, string name) where T : Element
        {
            var found = page.FindByName<T>(name);
            if (found == null)
            {
                Console.WriteLine("nothing named " + name);
            }
            return found;
        }

        static void Tap(Page page, string name)
        {
            if (!Tap((Element)page, name))
            {
                Console.WriteLine("nothing to tap: " + name);
            }
        }

        static bool Tap(Element element, string name)
        {
            if (element is Xamarin.Forms.Button button && (button.StyleId == name || Calls(button, "Clicked", name)))
            {
                button.SendClicked();
                return true;
            }
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(t => element.StyleId == name || Calls(t, "Tapped", name));
            tap?.SendTapped((View)element);
            return tap != null || Visible(element).Any(child => Tap(child, name));
        }

        static bool Calls(object source, string eventName, string handler) =>
            (source.GetType().GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(source) as Delegate)?.GetInvocationList().Any(d => d.Method.Name == handler) == true;

        static void Print()
        {
            var page = Platform.Current.Top;
            Console.WriteLine("[" + page.GetType().Name + "]");
            Print(page);
        }

        static void Print(Element element)
        {
            var shown = Shows(element);
            if (shown != null)
            {
                Console.WriteLine("  " + element.GetType().Name + (element.StyleId == null ? "" : " " + element.StyleId) + ": " + shown.Replace("\n", "\\n"));
            }
            var rows = element is ListView list ? ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Element>()
                : element is CarouselView carousel ? carousel.ItemsSource.Cast<object>().Select(item => Bound(carousel.ItemTemplate, item))
                : null;
            if (rows != null)
            {
                int index = 0;
                foreach (var row in rows)
                {
                    Console.WriteLine("    row " + index++ + ": " + string.Join(" | ", Flatten(row).Select(Shows).Where(text => !string.IsNullOrEmpty(text))));
                }
                return;
            }
            foreach (var child in Visible(element))
            {
                Print(child);
            }
        }

        static Element Bound(DataTemplate template, object item)
        {
            var view = (Element)template.CreateContent();
            view.BindingContext = item;
            return view;
        }

        static IEnumerable<Element> Flatten(Element element) => new[] { element }.Concat(Visible(element).SelectMany(Flatten));

        static string Shows(Element element)
        {
            Platform.Current.NativeViews.TryGetValue(element, out var native);
            string typeface = native?.Typeface == null ? "" : " [typeface " + native.Typeface.Asset + "]";
            switch (element)
            {
                case Label label:
                    return label.Text + typeface;
                case Xamarin.Forms.Button button:
                    return button.Text + typeface;
                case InputView input:
                    return input.Text ?? "";
                case Image image:
                    return Source(image.Source);
                case WebView web:
                    return (web.Source as UrlWebViewSource)?.Url;
                case ListView list:
                    return ((ITemplatedItemsView<Cell>)list).TemplatedItems.Count + " rows";
                case CarouselView carousel:
                    return carousel.ItemsSource?.Cast<object>().Count() + " slides";
                default:
                    return null;
            }
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case UriImageSource uri:
                    return uri.Uri.ToString();
                case FileImageSource file:
                    return file.File;
                case StreamImageSource stream:
                    using (var data = stream.Stream(CancellationToken.None).Result)
                    {
                        return "resource " + Captured(stream.Stream.Target) + (data == null ? " (missing)" : " (found)");
                    }
                default:
                    return "(none)";
            }
        }

        // The resource name that ImageSource.FromResource keeps in its stream's closure.
        static string Captured(object closure) => closure?.GetType().GetFields()
            .Select(field => field.GetValue(closure)).Select(value => value as string ?? Captured((value as Delegate)?.Target)).FirstOrDefault(value => value != null);
    }
}
