// Stand-in for the rewarded-video ad network's SDK: it holds whether an offer is ready, and playing
// reports the close result to the "ControlManager" object by SendMessage, as the native SDK does.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class VideoAds
    {
        /// <summary>Whether an offer is ready; true unless the starter or a test says otherwise.</summary>
        public static bool OfferReady = true;
        /// <summary>False when the SDK does not answer: a request then fails to return.</summary>
        public static bool Answering = true;
        /// <summary>When set, playing fails with this error instead of closing.</summary>
        public static string PlayError;
        /// <summary>What the player did: CLOSE_FINISHED, CLOSE_DAILYFINISHED or CLOSE_ABORTED.</summary>
        public static string CloseResult = "CLOSE_FINISHED";

        public static bool RequestOffer()
        {
            if (!Answering) throw new TimeoutException("the ad network did not answer");
            return OfferReady;
        }

        public static void Play()
        {
            GameObject receiver = GameObject.Find("ControlManager");
            if (PlayError != null) receiver.SendMessage("OnSPBrandEngageErrorReceived", PlayError);
            else receiver.SendMessage("OnMBEResultReceived", CloseResult);
        }
    }
}
