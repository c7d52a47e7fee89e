/*
 * Init resets each layer to x 0 and picks sprites from the current wave, and Update then slides
 * each layer left. Both loops run over mBackMapSpeed's length, so vBackSprites needs at least that
 * many entries.
 */
using UnityEngine;

/// 게임 배경: 겹(DefineEnum.BackMapIndex 순서, mBackMapSpeed 와 같은 수)마다 DataManager.mBackMapSpeed 속도로 흘러 영웅이 달리는 것처럼 보인다.
public class BackgroundManager : MonoBehaviour
{
    public UISprite[] vBackSprites;

    public void Init()
    {
        for (int i = 0; i < DataManager.instance.mBackMapSpeed.Length; i++)
        {
            Vector3 pos = vBackSprites[i].transform.localPosition;
            vBackSprites[i].transform.localPosition = new Vector3(0, pos.y, pos.z);
        }

        // Wave 1 gives world 0, and the % 10 keeps later worlds cycling through the ten normal
        // ones.
        ChangeBackground((DataManager.instance.m_nNowWave - 1) / CommonHeader.StagePerWorld % 10);
    }

    /// <summary>
    /// 0~9 : 일반 월드, 10 : 무한 던전, 11 : 골드 던전
    /// </summary>
    public void ChangeBackground(int index)
    {
        for (int i = 0; i < DataManager.instance.mBackMapSpeed.Length; i++)
        {
            vBackSprites[i].spriteName = string.Format("bg{0}_{1}", index + 1, i + 1);
        }
    }

    void Update()
    {
        DataManager DM = DataManager.instance;

        for (int i = 0; i < DM.mBackMapSpeed.Length; i++)
        {
            Vector3 pos = vBackSprites[i].transform.localPosition;
            pos.x -= DM.mBackMapSpeed[i] * Time.deltaTime * DM.GameSpeed * DM.CommonSpeed;
            // Stepping back one width once a full width has passed makes the layer loop.
            if (pos.x <= -vBackSprites[i].width)
                pos.x += vBackSprites[i].width;
            vBackSprites[i].transform.localPosition = pos;
        }
    }
}
