/*
 * Shows a particle prefab loaded from Resources as a child of this object, hidden until Play
 * positions it and starts it; Update then adds frame time and, once the given duration passes,
 * stops the particles, hides the object and returns to idle. Initialize must run before Play,
 * which uses the particle system it finds.
 */
using UnityEngine;

public class ParticleEffectObject : MonoBehaviour
{
    private ParticleSystem mParticleSystem;
    private GameObject mObject;

    private DefineEnum.EffectState mEffectState;
    private float mPlayTime;
    private float mCompleteTime;

    void Start()
    {
    }

    void Update()
    {
        if (mEffectState == DefineEnum.EffectState.Play)
        {
            mPlayTime += Time.deltaTime;
            // A completeTime of zero or less ends the effect on the first Update after Play.
            if (mPlayTime >= mCompleteTime)
            {
                mParticleSystem.Stop();
                gameObject.SetActive(false);

                mPlayTime = 0f;
                mEffectState = DefineEnum.EffectState.None;

            }
        }
    }

    public void Initialize(string path)
    {
        mObject = Instantiate(Resources.Load(path), new Vector3(0f, 0f, 10f), Quaternion.identity) as GameObject;
        mParticleSystem = mObject.GetComponent<ParticleSystem>();
        mObject.transform.parent = this.transform;
        gameObject.layer = 5;

        mEffectState = DefineEnum.EffectState.None;
        gameObject.SetActive(false);
    }

    public void Play(Vector3 pos ,Vector3 scale, Quaternion rotate, float completeTime)
    {
        // Calling Play while already playing restarts the timer from zero.
        mPlayTime = 0f;
        mCompleteTime = completeTime;
        mEffectState = DefineEnum.EffectState.Play;
        gameObject.SetActive(true);

        this.transform.position = pos;
        this.transform.localScale = scale;
        this.transform.localRotation = rotate;

        mParticleSystem.Play();
    }
}
