using UnityEngine;
using DefineEnum;

namespace HDModel
{
	public static class HDUtil
	{
		//실제로 흐른 밀리초 (통신 제한 시간 계산용)
		public static long GetTickCount()
		{
			return System.Environment.TickCount64;
		}

		//sprite 를 원래 비율대로 rect 안에 맞춘다: 가장자리를 gap 비율만큼 남기고, sizeType 이 Long 이면 긴 쪽 기준
		public static void PerfectRectSetting(UIWidget rect, UISprite sprite, float gap, PerfectSizeType sizeType = PerfectSizeType.Long)
		{
			sprite.MakePixelPerfect();
			float width = rect.width * (1f - gap) / sprite.width;
			float height = rect.height * (1f - gap) / sprite.height;
			float ratio = sizeType == PerfectSizeType.Width ? width : sizeType == PerfectSizeType.Height ? height : System.Math.Min(width, height);
			sprite.width = (int)(sprite.width * ratio);
			sprite.height = (int)(sprite.height * ratio);
		}

		//"RRGGBB" 를 색으로
		public static Color hexToColor(string hex)
		{
			int rgb = System.Convert.ToInt32(hex, 16);
			return new Color((rgb >> 16 & 0xFF) / 255f, (rgb >> 8 & 0xFF) / 255f, (rgb & 0xFF) / 255f);
		}
	}
}
