/*
 * A spinning sword-energy projectile that moves right at a GameSpeed-scaled rate. Once past the
 * right-edge threshold it returns to the hero and deactivates for reuse. SuperSetting toggles its
 * extra effect from the devil super-attack flag.
 */
using UnityEngine;

public class SwordEnegy : MonoBehaviour 
{
    Transform m_transform;
    Vector3 WhatPosition;

    public SpriteRenderer spriteRenderer;
    // Use this for initialization
    void Awake () 
    {
        m_transform = transform;
        WhatPosition = Util.instance.UserToUnityPosition(new Vector3(1280, 0, 0));
	}

    float AccRotate;
    
    public GameObject SuperEffect;
    public bool SuperAttackEffectFlag;

    public void SuperSetting()
    {
        SuperAttackEffectFlag = DataManager.instance.SuperAttackDevilFlag;
        SuperEffect.SetActive(SuperAttackEffectFlag);
    }

    // Update is called once per frame
    void Update ()
    {
        // Moves 1.3 local units per second times GameSpeed, so at GameSpeed 2 it advances 2.6
        // units per second.
        float X = 1.3f * DataManager.instance.GameSpeed * Time.deltaTime;

        AccRotate += DataManager.instance.GameSpeed * Time.deltaTime * 1000;
        m_transform.localPosition = new Vector3(m_transform.localPosition.x + X, m_transform.localPosition.y, m_transform.localPosition.z);
        m_transform.localRotation = Quaternion.Euler(0, 0, AccRotate);
        

        if(m_transform.localPosition.x > WhatPosition.x)
        {
            gameObject.transform.localPosition = new Vector3(DataManager.instance.mHeroObject.transform.localPosition.x, DataManager.instance.mHeroObject.transform.localPosition.y + 0.02f);
            gameObject.SetActive(false);
        }
    }
}
