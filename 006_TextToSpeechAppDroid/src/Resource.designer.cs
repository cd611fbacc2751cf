#pragma warning disable 1591

namespace TextToSpeechApp.Droid {
	
	
	public partial class Resource
	{
		
		public partial class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Style()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f0a0000
			public const int toolbar = 2131361792;
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f0d0000
			public const int Toolbar = 2131558400;
		}
	}
}
#pragma warning restore 1591
