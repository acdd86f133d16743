namespace VoxelBusters.AssetStoreProductUtility.Internal
{
	using UnityEngine;

	/* This class stores values which are required to build Asset Store update screen. */
	internal	class Constants : MonoBehaviour
	{
		#region Constants

		internal const string	kCopyrights								= "Copyright © 2015 Northwind Studio LLP. All rights reserved.";
		internal const string 	kButtonSkipVersion 						= "Skip";
		internal const string 	kButtonDownloadFromAssetStore 			= "Go To Asset Store";
		internal const string 	kButtonDownloadFromOurServer			= "Download";

		#endregion
	}
}
