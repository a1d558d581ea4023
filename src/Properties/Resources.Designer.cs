using System.Drawing;
using System.Resources;

namespace HyperLyrics.Properties
{
	/// <summary>
	/// Strongly-typed access to the images in Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("HyperLyrics.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static Bitmap FilterPlus
		{
			get { return (Bitmap)ResourceManager.GetObject("FilterPlus"); }
		}

		internal static Bitmap FilterMinus
		{
			get { return (Bitmap)ResourceManager.GetObject("FilterMinus"); }
		}

		internal static Bitmap KasPlus
		{
			get { return (Bitmap)ResourceManager.GetObject("KasPlus"); }
		}

		internal static Bitmap KasMinus
		{
			get { return (Bitmap)ResourceManager.GetObject("KasMinus"); }
		}
	}
}
