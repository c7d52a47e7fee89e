/*
 * Moves the bomb forward in two bounces of 0.6 game-speed-scaled seconds each, halving the height
 * after each one. At the end of the second bounce it plays the ice effect, calls DM.IceBomb and
 * hides itself. Init must run before each launch.
 */
using UnityEngine;

/// 빙결폭탄 스킬: 영웅 앞으로 두 번 튀어 나간 뒤 터져 화면 안의 몬스터를 얼린다 (FireBombObject 와 같은 궤적).
public class IceBombObject : MonoBehaviour
{
	DataManager DM;
	bool Complete;
	float mMovingTime;
	Vector3 FixedPos;
	float ForwardVelocity;
	float mHeight;
	float AccRotate;
	int SpringCount;

	private void Awake()
	{
		DM = DataManager.instance;
	}

	public void Init()
	{
		mMovingTime = 0;
		Complete = false;
		SpringCount = 0;
		FixedPos = transform.localPosition;
		// Both the speed and the height scale with Util.getFieldSize().
		ForwardVelocity = 300 * Util.instance.getFieldSize();
		mHeight = Random.Range(150.0f, 200.0f) * Util.instance.getFieldSize();
	}

	void Update()
	{
		if (Complete)
			return;

		float CommonDeltaTime = Time.deltaTime * DM.GameSpeed;
		mMovingTime += CommonDeltaTime;
		float mCompletePercent = mMovingTime / 0.6f;

		if (mCompletePercent >= 1)
		{
			mMovingTime = 0;
			mHeight /= 2;
			// SpringCount 0 ends the first bounce and 1 ends the second.
			if (SpringCount == 1)
			{
				Complete = true;
				EffectManager.instance.Play(DefineEnum.EffectType.IceBombEffect, new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), new Vector3(50f, 50f, 50f), 1f);
				DM.IceBomb();
				gameObject.SetActive(false);
				return;
			}
			SpringCount++;
		}

		// Slows by 100 per scaled second until it drops below zero.
		if (ForwardVelocity >= 0)
			ForwardVelocity -= 100 * CommonDeltaTime;

		// Rotation grows by 8 degrees each frame, not each second.
		AccRotate -= 8;
		transform.localPosition = new Vector3(transform.localPosition.x + ForwardVelocity * CommonDeltaTime, FixedPos.y + (float)Util.instance.GetSin(180, mCompletePercent, mHeight), 0);
		transform.localRotation = Quaternion.Euler(0, 0, AccRotate);
	}
}
