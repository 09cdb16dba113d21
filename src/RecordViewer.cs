/*
 * Shows one leaderboard record. It fills text labels, writes the placing with an English ordinal
 * suffix, sets three stat sliders and spawns a display copy of the record's car. UpdateRecordInfo
 * does all of this and ends by calling IntanciaCar, which replaces any earlier display car. Update
 * then spins that car each frame, and back removes it.
 */
using System;
using UnityEngine;

public class RecordViewer : MonoBehaviour
{
    ////DATE
    public SpriteText name;
    public SpriteText bestLap;
    public SpriteText date;
    public SpriteText time;
    public SpriteText pos;
    ////Carros list
    public GameObject[] listaDeCarros;
    public GameObject carroMontado;
    public GameObject pontoDoCarro;
    /// <summary>
    /// The acelera component of the current display car, kept so its shadow object can be destroyed
    /// before the car is replaced or removed.
    /// </summary>
    acelera acc;

    public UISlider grip;
    public UISlider handling;
    public UISlider speed;

    public void UpdateRecordInfo(Record record)
    {

        bool isPlayer = record.IsPlayer();
        name.Text = record.GetName();
        bestLap.Text = record.GetScore();
        date.Text = record.GetDateInsert();
        time.Text = record.GetHourInsert();

        //JUST FORMATING THE POSITION
        switch (record.GetPosition())
        {
            case "11":
            case "12":
            case "13":
                pos.Text = record.GetPosition() + "th PLACE";
                break;
            default:
                // Throws on a position that is not a plain integer. A tens digit of 1 (111, 112,
                // 113 ...) takes "th" whatever the last digit.
                int i = Int32.Parse(record.GetPosition());
                // A tens digit of 1 forces 0, which gives "th". Example: 22 gives 2 and "nd", 101
                // gives 1 and "st", 112 gives 0 and "th".
                switch (i % 100 / 10 == 1 ? 0 : i % 10)
                {
                    case 1:
                        pos.Text = record.GetPosition() + "st PLACE";
                        break;
                    case 2:
                        pos.Text = record.GetPosition() + "nd PLACE";
                        break;
                    case 3:
                        pos.Text = record.GetPosition() + "rd PLACE";
                        break;
                    default:
                        pos.Text = record.GetPosition() + "th PLACE";
                        break;
                }
                break;
        }




        float rodas = record.GetTireId();

        float chassi = record.GetChassiId();

        float CarID = record.GetCarId();

        float veloid = record.GetEngineId();


        // Ids 16 to 19 use fixed slider values. Other cars derive theirs from the record's parts.
        // Example: chassi 2, engine 3 and car 5 give speed (1+1+3)/10/1.4 + 5/50, about 0.457.
        if (CarID == 19)
        {
            speed.Value = 1;
            handling.Value = 0.95f;
            grip.Value = 0.8f;
        }
        else
            if (CarID == 18)
            {
                speed.Value = 0.95f;
                handling.Value = 0.9f;
                grip.Value = 0.9f;
            }
            else
                if (CarID == 17 || CarID == 16)
                {
                    speed.Value = 0.85f;
                    handling.Value = 0.8f;
                    grip.Value = 1;
                }
                else
                {
                    speed.Value = ((1 + (chassi / 2) + veloid) / 10 / 1.4f + CarID / 50);
                    handling.Value = ((1 + chassi + (veloid / 2)) / 10 / 1.4f + CarID / 50);
                    // Grip also adds MainScript.Equipamentos[5] and [6], which come from the
                    // shared array, not from the record.
                    grip.Value = ((1 + chassi + rodas + rodas + MainScript.Equipamentos[5] / 2 + MainScript.Equipamentos[6] / 2) / 18);
                }









        IntanciaCar(record.GetCarId(), record.GetTireId());
    }


    void IntanciaCar(int carID, int rodaID)
    {
        if (acc)
        {
            Destroy(acc.sombra);
        }
        // The old car and its shadow go first, so only one display car exists at a time.
        Destroy(carroMontado);
        // listaDeCarros must have an entry at carID, or this throws. The copy spawns at the
        // anchor's position with the anchor's local rotation.
        carroMontado = (GameObject)Instantiate(listaDeCarros[carID], pontoDoCarro.transform.position, pontoDoCarro.transform.localRotation);
        // Kinematic so physics does not move the car while it is on display.
        carroMontado.rigidbody.isKinematic = true;

        carroMontado.transform.parent = pontoDoCarro.transform;
        acc = carroMontado.GetComponent<acelera>();
        acc.onlinemode = true;
        acc.player = true;
        // The flags are set first, then the component is disabled so the car does not drive.
        // CriarRodas still runs, fitting the record's tire.
        acc.enabled = false;
        acc.CriarRodas(rodaID);



    }



    void Update()
    {
        if (carroMontado)
        {
            // Turns the car about the anchor's up axis at Time.deltaTime/6 per frame, a steady
            // spin whatever the frame rate.
            carroMontado.transform.RotateAround(pontoDoCarro.transform.up, Time.deltaTime / 6);
        }
    }


    /// <summary>
    /// Returns true when a display car existed and was destroyed, and false when nothing was shown.
    /// </summary>
    public bool back()
    {
        if (carroMontado)
        {
            if (acc)
            {
                Destroy(acc.sombra);
            }
            Destroy(carroMontado);
            return true;
        }
        return false;
    }
}
