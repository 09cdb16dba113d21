/*
 * Holds one custom track's data as a fixed-length string array and exposes each slot as a typed
 * property that parses on read and formats on write. ContestPistasPlayers stores ToStringArray in
 * PlayerPrefs and rebuilds a record by passing a stored array to the constructor. Booleans are
 * kept as "true" or "false", numbers as their text, and the country helper cuts a "Country -
 * State" value down to its country.
 */
using System;


public class CustomTrackInfo
{
    const int trackIDIdx = 0;
    const int isPlayerIdx = 1;
    const int isSharedIdx = 2;
    const int isTrackClosedIdx = 3;
    const int trackDesignIdx = 4;
    const int userNameIdx = 5;
    const int trackNameIdx = 6;
    const int bestLapIdx = 7;
    const int ratesAverageIdx = 8;
    const int totalDownloadsIdx = 9;
    const int trackVersionIdx = 10;
    const int userCountryIdx = 11;
    const int trackWinnerIdx = 12;
    const int trackContestIdx = 13;
    const int infoLength = 14;
    /// <summary>
    /// Backing store for every property and the form saved to PlayerPrefs; the index constants fix
    /// the slot order, so changing them breaks records already stored.
    /// </summary>
    private string[] infoList;
    public CustomTrackInfo()
    {
        infoList = new string[infoLength];
        infoList[trackIDIdx] = "-1";
        infoList[isPlayerIdx] = "false";
        infoList[isSharedIdx] = "false";
        infoList[isTrackClosedIdx] = "false";
        infoList[trackDesignIdx] = "1";
        // The author defaults to the current player's name.
        infoList[userNameIdx] = MainScript.PlayerName;
        infoList[trackNameIdx] = "NewTrack1";
        infoList[bestLapIdx] = "0.0";
        infoList[ratesAverageIdx] = "0";
        infoList[totalDownloadsIdx] = "0";
        infoList[trackVersionIdx] = "0";
        infoList[userCountryIdx] = "TODO";
        infoList[trackWinnerIdx] = "0";
        infoList[trackContestIdx] = "0";
    }
    /// <summary>
    /// Adopts the given array without copying, so later property writes change it; it needs at
    /// least infoLength entries or properties past its end throw.
    /// </summary>
    public CustomTrackInfo(string[] prefs)
    {
        this.infoList = prefs;
    }
    public int TrackID {
        // int.Parse throws on text that is not a whole number, so every numeric getter fails on a
        // damaged stored record.
        get { return int.Parse(infoList[trackIDIdx]); }
        set { infoList[trackIDIdx] = value.ToString(); }
    }
    public bool IsPlayer
    {
        // Only the exact text "true" reads as true; anything else, including "True", is false.
        get { return infoList[isPlayerIdx] == "true"; }
        set { infoList[isPlayerIdx] = (value ? "true" : "false"); }
    }
    public bool IsShared
    {
        get { return infoList[isSharedIdx] == "true"; }
        set { infoList[isSharedIdx] = (value ? "true" : "false"); }
    }
    public bool IsClosed {
        get { return infoList[isTrackClosedIdx] == "true"; }
        set{infoList[isTrackClosedIdx] = (value ? "true" : "false"); }
    }
    public string TrackDesign {
        get { return infoList[trackDesignIdx]; }
        set { infoList[trackDesignIdx] = value; }
    }
    public string Username
    {
        get { return infoList[userNameIdx]; }
        set { infoList[userNameIdx] = value; }
    }
    public string TrackName
    {
        get { return infoList[trackNameIdx]; }
        set { infoList[trackNameIdx] = value; }
    }
    public float BestLap
    {
        // Written and read with the current culture's number format.
        get { return float.Parse(infoList[bestLapIdx]); }
        set { infoList[bestLapIdx] = value.ToString(); }
    }
    public int RateAverage {
        get { return int.Parse(infoList[ratesAverageIdx]); }
        set { infoList[ratesAverageIdx] = value.ToString(); }
    }
    public string TotalDownloads {
        get { return infoList[totalDownloadsIdx]; }
        set { infoList[totalDownloadsIdx] = value; }
    }
    public int TrackVersion {
        get { return int.Parse(infoList[trackVersionIdx]); }
        set { infoList[trackVersionIdx] = value.ToString(); }
    }
    public string PlayerCountry
    {
        get { return infoList[userCountryIdx]; }
        set { infoList[userCountryIdx] = value; }
    }
    /**
     * Gets this custom track info's country (no including the state)
     **/ 
    public string GetPlayerCountryFormatado()
    {
        string countryState = PlayerCountry;
        if (!string.IsNullOrEmpty(countryState))
        {
            // "Country - State" becomes "Country". A value without '-' is the country itself.
            int idx = countryState.IndexOf('-');
            if (idx >= 0)
            {
                return countryState.Substring(0, idx).Trim();
            }
            return countryState.Trim();
        }
        return string.Empty;
    }
    public int TrackWinner {
        get { return int.Parse(infoList[trackWinnerIdx]); }
        set { infoList[trackWinnerIdx] = value.ToString(); }
    }
    public int TrackContest {
        get { return int.Parse(infoList[trackContestIdx]); }
        set { infoList[trackContestIdx] = value.ToString(); }
    }
    public override string ToString()
    {
        return string.Format("CustomTrackInfo:\nTrackID={0}\nIsPlayer={1}\nIsShared={2}\nIsClosed={3}\nTrackDesign={4}" +
            "\nUsername={5}\nTrackName={6}\nBestLap={7}\nRateAverage={8}\nTotalDownloads={9}\nTrackVersion={10}\nPlayerCountry={11}" +
            "\nTrackWinner={12}\nTrackContest={13}", TrackID, IsPlayer, IsShared, IsClosed, TrackDesign, Username, TrackName,
            BestLap, RateAverage, TotalDownloads, TrackVersion, PlayerCountry, TrackWinner, TrackContest); 
    }

    /**
     * Returns an array of string with this track info.
     **/ 
    public string[] ToStringArray()
    {
        // Returns the backing array itself, so the caller and this object share it.
        return infoList;
    }
}
