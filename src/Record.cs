/*
 * Holds one leaderboard entry filled from field name and value pairs, and loads its car and
 * country assets from Resources on request. PopulateObject routes each pair to a setter, parsing
 * numeric fields with Int32.Parse. Both car_name and car_id end in SetCarId, whose id picks the
 * resource path in every asset loader. The texture, model and country loaders cache their first
 * non-null result in fields, while the icon loader loads again on each call.
 */
using UnityEngine;
using System;

public class Record
{

    private string mDateInsert;
    private string mHourInsert;
    private string mScore;
    private string mName;
    private string mCarModelName;
    /// <summary>
    /// -1 (set by the constructor) means no car yet; every loader checks for a non-negative id
    /// before loading, so until an id is set they return null.
    /// </summary>
    private int mCarId;
    private int mEngineId;
    private int mChassiId;
    private int mTireId;
    private string mPosition;
    private bool mPlayer;
    /// <summary>
    /// Only gates GetCountryTexture: the texture path comes from that method's argument, not from
    /// this value.
    /// </summary>
    private string mCountry = null;
    private Texture2D mCountryTexture = null;
    private Texture2D mCarTexture = null;
    private GameObject mCarGameObject = null;
    private GameObject mCarIconeGameObject = null;

    public Record()
    {
        mCarId = -1;
    }

    public string GetDateInsert()
    {
        return mDateInsert;
    }

    public void SetDateInsert(string mDateInsert)
    {
        this.mDateInsert = mDateInsert;
    }

    public void SetHourInsert(string mHourInsert)
    {
        this.mHourInsert = mHourInsert;
    }

    public string GetHourInsert()
    {
        return mHourInsert;
    }

    public string GetScore()
    {
        return mScore;
    }

    public void SetScore(string mScore)
    {
        this.mScore = mScore;
    }

    public string GetName()
    {
        return mName;
    }

    public void SetName(string mName)
    {
        this.mName = mName;
    }

    public string GetCarModelName()
    {
        return mCarModelName;
    }

    /// <summary>
    /// Looks the name up in MainScript.nomesCarrosBD and stores its index as the car id. Example: a
    /// name at position 3 gives id 3.
    /// </summary>
    public void SetCarModelName(string mCarModelName)
    {
        this.mCarModelName = mCarModelName;

        int index = 0;

        // string.Equals is ordinal and case-sensitive, so a name differing only in case does not
        // match; a null name matches nothing.
        for (index = 0; index < MainScript.nomesCarrosBD.Length; index++)
        {

            if (MainScript.nomesCarrosBD[index].Equals(mCarModelName))
            {
                break;
            }


        }

        // The loop ran past the end without a match. Example: with 20 names and no match, index is
        // 20 and is replaced by 12.
        if (index == MainScript.nomesCarrosBD.Length)
        {

            index = 12;

        }




        SetCarId(index);


    }

    public int GetCarId()
    {
        return mCarId;
    }

    /// <summary>
    /// Ids at or past the name array's length become 12. Negative ids are stored unchanged and make
    /// the texture and model loaders return null.
    /// </summary>
    public void SetCarId(int mCarId)
    {

        if (mCarId >= MainScript.nomesCarrosBD.Length)
        {

            mCarId = 12;

        }

        this.mCarId = mCarId;
    }

    public int GetEngineId()
    {
        return mEngineId;
    }

    public void SetEngineId(int mEngineId)
    {
        this.mEngineId = mEngineId;
    }

    public int GetChassiId()
    {
        return mChassiId;
    }

    public void SetChassiId(int mChassiId)
    {
        this.mChassiId = mChassiId;
    }

    public int GetTireId()
    {
        return mTireId;
    }

    public void SetTireId(int mTireId)
    {
        this.mTireId = mTireId;
    }

    public string GetPosition()
    {
        return mPosition;
    }

    public void SetPosition(string mPosition)
    {
        this.mPosition = mPosition;
    }

    public bool IsPlayer()
    {
        return mPlayer;
    }

    public void SetPlayer(bool mPlayer)
    {
        this.mPlayer = mPlayer;
    }

    public string GetCountry()
    {
        return mCountry;
    }

    /// <summary>
    /// Needs both a non-null argument and a non-empty stored country before it loads. A null
    /// argument returns whatever is already cached.
    /// </summary>
    public Texture2D GetCountryTexture(string countryCode)
    {

        if (countryCode != null)
        {

            // Loads at most once. A cached texture is returned even if a different code is passed
            // later. A failed load leaves null, so the next call tries again.
            if (mCountryTexture == null && mCountry != null && !mCountry.Equals(string.Empty))
            {

                // Lower-casing makes codes like XY and xy resolve to the same resource path.
                countryCode = countryCode.ToLower();
                mCountryTexture = (Texture2D)Resources.Load(countryCode, typeof(Texture2D));
            }

        }
        return mCountryTexture;
    }

    /// <summary>
    /// Builds the path from the car's base name plus the device suffix. Example: id 2 with device
    /// "_a" loads cars/Texture/trotter_a. Once a texture is cached, later calls return it whatever
    /// device is passed. Ids above 11 match no case and return null.
    /// </summary>
    public Texture2D GetCarTexture(string device)
    {
        if (mCarTexture == null && mCarId >= 0)
        {

            switch (mCarId)
            {
                case 0:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/orient" + device, typeof(Texture2D));
                    break;
                case 1:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/luxe" + device, typeof(Texture2D));
                    break;
                case 2:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/trotter" + device, typeof(Texture2D));
                    break;
                case 3:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/snake" + device, typeof(Texture2D));
                    break;
                case 4:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/speedX" + device, typeof(Texture2D));
                    break;
                case 5:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/stealth" + device, typeof(Texture2D));
                    break;
                case 6:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/daytona" + device, typeof(Texture2D));
                    break;
                case 7:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/formula" + device, typeof(Texture2D));
                    break;
                case 8:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/champion" + device, typeof(Texture2D));
                    break;
                case 9:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/cadilac" + device, typeof(Texture2D));
                    break;
                case 10:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/dodge" + device, typeof(Texture2D));
                    break;
                case 11:
                    mCarTexture = (Texture2D)Resources.Load("cars/Texture/ford" + device, typeof(Texture2D));
                    break;
            }
        }

        return mCarTexture;
    }

    public GameObject GetCarGameObject()
    {
        // The cache is not cleared by SetCarId, so a model loaded before a later id change is
        // still the one returned.
        if (mCarGameObject == null && mCarId >= 0)
        {

            switch (mCarId)
            {
                case 0:
                    // Returns the prefab asset from Resources, not a scene instance.
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/orientMODEL", typeof(GameObject));
                    break;
                case 1:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/luxeMODEL", typeof(GameObject));
                    break;
                case 2:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/trotterMODEL", typeof(GameObject));
                    break;
                case 3:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/snakeMODEL", typeof(GameObject));
                    break;
                case 4:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/speedXMODEL", typeof(GameObject));
                    break;
                case 5:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/stealthMODEL", typeof(GameObject));
                    break;
                case 6:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/daytonaMODEL", typeof(GameObject));
                    break;
                case 7:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/formulaMODEL", typeof(GameObject));
                    break;
                case 8:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/championMODEL", typeof(GameObject));
                    break;
                case 9:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/cadilacMODEL", typeof(GameObject));
                    break;
                case 10:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/dodgeMODEL", typeof(GameObject));
                    break;
                case 11:
                    mCarGameObject = (GameObject)Resources.Load("cars/Model/fordMODEL", typeof(GameObject));
                    break;
            }
        }

        return mCarGameObject;
    }
    /// <summary>
    /// Ids 0 to 19 each map to an icon prefab. An id outside that range skips the switch and
    /// returns the icon from an earlier call, or null if none was loaded.
    /// </summary>
    public GameObject GetCarIconeGameObject()
    {

        // Unlike the loaders above, this reloads every call, into its own field so the cached car
        // model stays.
        if (mCarId >= 0)
        {

            switch (mCarId)
            {
                case 0:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone orient", typeof(GameObject));
                    break;
                case 1:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone trotter", typeof(GameObject));
                    break;
                case 2:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone luxe", typeof(GameObject));
                    break;
                case 3:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone snake", typeof(GameObject));
                    break;
                case 4:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone speedX", typeof(GameObject));
                    break;
                case 5:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone stealth", typeof(GameObject));
                    break;
                case 6:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone daytona", typeof(GameObject));
                    break;
                case 7:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone champion", typeof(GameObject));
                    break;
                case 8:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone formula", typeof(GameObject));
                    break;
                case 9:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone rita", typeof(GameObject));
                    break;
                case 10:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone fort", typeof(GameObject));
                    break;
                case 11:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone lee", typeof(GameObject));
                    break;
                case 12:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone maranello", typeof(GameObject));
                    break;
                case 13:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone speedster", typeof(GameObject));
                    break;
                case 14:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone bugger", typeof(GameObject));
                    break;
                case 15:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone greaser", typeof(GameObject));
                    break;
                case 16:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone cabriolet_f", typeof(GameObject));
                    break;
                case 17:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone cabriolet", typeof(GameObject));
                    break;
                case 18:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone indy", typeof(GameObject));
                    break;
                case 19:
                    mCarIconeGameObject = (GameObject)Resources.Load("icones carros/icone wing", typeof(GameObject));
                    break;
            }
        }

        return mCarIconeGameObject;
    }

    public void SetCountry(string mCountry)
    {
        this.mCountry = mCountry;
    }

    /// <summary>
    /// Each field name is tested separately with an exact, case-sensitive match, so an unknown name
    /// changes nothing. A null field throws NullReferenceException.
    /// </summary>
    public void PopulateObject(string field, string value)
    {
        if (field.Equals("position"))
        {
            SetPosition(value);
        }
        // car_name and car_id both set mCarId, so whichever pair is populated last decides the
        // car.
        if (field.Equals("car_name"))
        {
            SetCarModelName(value);
        }
        if (field.Equals("car_id"))
        {
            // Int32.Parse throws FormatException on non-integer text and OverflowException outside
            // the int range. The same holds for engine_id, chassi_id, tire_id and player.
            SetCarId(Int32.Parse(value));
        }
        if (field.Equals("name"))
        {
            SetName(value);
        }
        if (field.Equals("best_lap"))
        {
            SetScore(value);
        }
        if (field.Equals("date_insert"))
        {
            SetDateInsert(value);
        }
        if (field.Equals("hour_insert"))
        {
            SetHourInsert(value);
        }
        if (field.Equals("engine_id"))
        {
            SetEngineId(Int32.Parse(value));
        }
        if (field.Equals("chassi_id"))
        {
            SetChassiId(Int32.Parse(value));
        }
        if (field.Equals("tire_id"))
        {
            SetTireId(Int32.Parse(value));
        }
        if (field.Equals("country"))
        {
            SetCountry(value);
        }
        if (field.Equals("player"))
        {

            // Only 1 marks the record as the player's; any other integer, such as 0 or 2, clears
            // the flag.
            if (Int32.Parse(value) == 1)
            {
                SetPlayer(true);
            }
            else
            {
                SetPlayer(false);
            }

        }
    }
}
