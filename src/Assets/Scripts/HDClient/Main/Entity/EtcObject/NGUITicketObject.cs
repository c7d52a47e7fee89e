/*
 * Animates a collected ticket on the NGUI layer and then grants tickets. The first Update after
 * Init picks a destination from the game state and starts a coroutine. The coroutine makes a short
 * random hop arcing up and back, then moves toward that destination with x and y handled
 * separately. When it arrives, the object adds ten Boss-mode tickets, destroys itself and plays a
 * sound.
 */
using UnityEngine;
using System.Collections;

public class NGUITicketObject : MonoBehaviour {
    public Transform m_transform;
    float time;
    public Vector2 DirectionValue;

    bool Complete;
    public float m_fGold;
    public bool AchievementFlag;
    bool m_bMagicStoneFlag = false;

    float getPosition;
    float getPositionY;

    /// <summary>
    /// Resets Complete so the next Update starts the flight.
    /// </summary>
    public void Init() {
        m_transform = this.transform;
        time = 0;
        Complete = false;
        getPosition = Util.instance.getResolutionX(90f);
        getPositionY = Util.instance.getResolutionY(1100f);
    }

    void Update() {
        time += Time.fixedDeltaTime;
        // The Complete flag makes the flight start only once, whether Update or FastGetCoin gets
        // there first.
        if (Complete == false) {
            Complete = true;
            // In the WAIT or END states the ticket flies to (636, 978); in every other state it
            // flies to (130, 950).
            if(DataManager.instance.m_eGameState == DefineEnum.GameState.WAIT || DataManager.instance.m_eGameState == DefineEnum.GameState.END) {
                StartCoroutine(NoPhysicsReward(1f, 0.7f, new Vector3(636f, 978f, this.gameObject.transform.localPosition.z)));
            } else {
                StartCoroutine(NoPhysicsReward(1f, 0.7f, new Vector3(130, 950, this.gameObject.transform.localPosition.z)));
            }
            
        }
    }

    /// <summary>
    /// Always targets (130, 950) whatever the game state, with a random duration from 0.5 to 1. It
    /// does nothing once Update has already started the flight.
    /// </summary>
    public void FastGetCoin() {
        if (Complete == false) {
            Complete = true;
            StartCoroutine(NoPhysicsReward(1f, Random.Range(0.5f, 1f), new Vector3(130, 950, this.gameObject.transform.localPosition.z)));
        }
    }

    public IEnumerator NoPhysicsReward(float rndValue, float CompleteTime, Vector3 ArrivalPos) {
        var m_dMovingTime = 0f;

        var fRand = 0f;
        var fXRand = 0f;
        var percent = 0f;

        System.DateTime StartTime = System.DateTime.UtcNow;

        // 시작
        Vector3 StartLocation = this.transform.localPosition;

        // fRand sets the hop height and fXRand sets its sideways lean for the whole hop.
        fXRand = Random.Range(-0.7f, 0.7f);
        fRand = Random.Range(0.5f, 1f);

        // Sinf
        while (percent < 1)
        {
            // The hop loop runs until GetTimePercent, given 0.3, returns at least 1. The moving
            // time is percent times 60, capped at 60.
            percent = (float)Util.instance.GetTimePercent(StartTime, 0.3f);

            if (percent > 1)
            {
                m_dMovingTime = 1 * 60;
            }
            else
            {
                m_dMovingTime = percent * 60;
            }

            var yy = fRand * m_dMovingTime;

            // The height is fRand times the moving time, times sin(percent·π). For example, at
            // percent 0.5 with fRand 1 it is 30 units. It returns near zero at percent 1, and the
            // sideways offset is the height times fXRand.
            double sin = System.Math.Sin((100 * percent / 100) * System.Math.PI);
            yy = (float)(sin * yy);
            var xx = yy * fXRand;

            this.transform.localPosition = new Vector3(StartLocation.x + xx, StartLocation.y + yy, StartLocation.z);

            yield return null;
        }

        percent = 0;
        StartLocation = Util.instance.UnityToUserPosition(this.transform.localPosition);
        Vector3 ArrivalLocation = ArrivalPos;
        // The second phase works in user coordinates, converting back to NGUI coordinates each
        // frame.
        StartLocation = Util.instance.NguiToUserPosition(this.transform.localPosition);
        ArrivalLocation = ArrivalPos;

        Vector3 Gap = ArrivalLocation - StartLocation;

        StartTime = System.DateTime.UtcNow;
        Vector3 acc = Vector3.zero;
        Vector3 accelRate = Vector3.zero;


        while (percent < 1) {
            percent = (float)Util.instance.GetTimePercent(StartTime, CompleteTime);

            if (percent > 1) {
                m_dMovingTime = 1 * 60;
            }
            else {
                m_dMovingTime = percent * 60;
            }

            // Each axis offset is the per-axis rate raised to the moving time, signed by Gap. The
            // rate comes from getAccelRate on the absolute gap, and the value used is the one
            // stored on the previous pass.
            acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
            accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1);
            acc.x = Gap.x > 0 ? acc.x : acc.x * -1;

            acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
            accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1);
            acc.y = Gap.y > 0 ? acc.y : acc.y * -1;

            this.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));

            yield return null;
        }
        // Every ticket object grants a fixed 10 Boss-mode tickets.
        DataManager.instance.AddTicket(10, DefineEnum.GameMode.Boss);
        // Destroy takes effect at the end of the frame, so the sound call below still runs.
        Destroy(this.gameObject);
        HDModel.HDSound.Instance.PlaySound((int)DefineEnum.SoundType.Magic_00, 1f);
    }
}
