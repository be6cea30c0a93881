// Stand-in for Mono.Android: the Android types that the app's Android head calls.
using System;
using System.IO;
using Android.Content.Res;
using Android.OS;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The resource ids of this stand-in are fixed, so there are none to update.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Content.Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}

namespace Android.Content
{
    public class Context
    {
        public Context ApplicationContext => this;

        // The app's Assets/ folder, which its build copies beside the app's assembly.
        public AssetManager Assets => new AssetManager(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "Assets"));
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        readonly string root;

        internal AssetManager(string root) => this.root = root;

        public Stream Open(string fileName) => File.OpenRead(Path.Combine(root, fileName));
    }
}

namespace Android.Graphics
{
    public class Typeface
    {
        internal string Asset { get; private set; }

        // Throws when the asset is missing or holds no TrueType or OpenType font, as Android does.
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            using (var stream = mgr.Open(path))
            {
                var tag = new byte[4];
                if (stream.Read(tag, 0, 4) != 4 || !(BitConverter.ToUInt32(tag, 0) == 0x100 || System.Text.Encoding.ASCII.GetString(tag) == "OTTO"))
                {
                    throw new InvalidDataException("Font asset is not a font: " + path);
                }
            }
            return new Typeface { Asset = path };
        }
    }
}

namespace Android.Widget
{
    public class TextView
    {
        public TextView(Content.Context context)
        {
        }

        public string Text { get; set; }
        public Graphics.Typeface Typeface { get; set; }
    }

    public class Button : TextView
    {
        public Button(Content.Context context) : base(context)
        {
        }
    }
}
