using UnityEngine;

//用数字图片显示一个数: 每位一个子图片 d0, d1, ... (图片名 "num_" + 数字)
public class NumSpritesUnit : MonoBehaviour
{
    public void SetNum(int n)
    {
        string digits = n.ToString();
        for (int i = 0; i < digits.Length; i++)
        {
            transform.Find("d" + i).GetComponent<UISprite>().spriteName = "num_" + digits[i];
        }
    }
}
