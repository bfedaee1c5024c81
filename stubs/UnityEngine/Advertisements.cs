// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt here: initialized by
// Initialize, ready once initialized; Show prints the placement and reports its result at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public enum PlacementState { Ready, NotAvailable }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// What Show reports: Finished, unless a test's own call sets another.
		public static ShowResult result = ShowResult.Finished;
		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }

		public static void Initialize (string gameId) => isInitialized = true;
		public static bool IsReady (string placementId) => isInitialized;
		public static PlacementState GetPlacementState (string placementId) => isInitialized ? PlacementState.Ready : PlacementState.NotAvailable;

		public static void Show (string placementId, ShowOptions options)
		{
			Console.WriteLine ("Advertisement.Show " + placementId);
			options.resultCallback (result);
		}

		internal static void reset ()
		{
			isInitialized = false;
			result = ShowResult.Finished;
		}
	}
}
