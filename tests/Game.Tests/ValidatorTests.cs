/*
 * Runs the real-name and password rules through the program's own code. ID numbers and names go
 * straight to the static UserInputValidator methods. Password changes go through ModifyPW's
 * private DoModify, which is reached by reflection, and the result is read from the dialog it
 * leaves behind and from GlobalData.isConnecting.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The real-name and password screens' rules, through the program's own validators.
    public class ValidatorTests
    {
        [Theory]
        [InlineData("11010519491231002X", true)]   // adult, check digit X
        [InlineData("11010519491231002x", true)]   // lower-case x
        [InlineData("440304198808081238", true)]
        [InlineData("110105491231002", true)]      // 15 digits, read as 19xx
        [InlineData("110105194912310021", false)]  // wrong check digit
        [InlineData("110105194902300020", false)]  // 30 February
        [InlineData("110105300001010022", false)]  // born in the future
        [InlineData("990105194912310023", false)]  // no such area
        [InlineData("110105202001010023", false)]  // under 18
        [InlineData("1101051949", false)]
        [InlineData("11010519491231002A", false)]
        [InlineData("", false)]
        public void IdNumbers(string id, bool ok) => Assert.Equal(ok, UserInputValidator.ValidateIdentification(id));

        /// <summary>
        /// Two to ten characters are accepted, and spaces around the name are allowed. Spaces
        /// inside the name and digits are rejected.
        /// </summary>
        [Theory]
        [InlineData("张三", true)]
        [InlineData(" Tom ", true)]
        [InlineData("张三李四王五赵六钱七", true)]
        [InlineData("张三李四王五赵六钱七孙", false)]
        [InlineData("张", false)]
        [InlineData("", false)]
        [InlineData("   ", false)]
        [InlineData("Li Lei", false)]
        [InlineData("张三1", false)]
        public void Names(string name, bool ok) => Assert.Equal(ok, UserInputValidator.ValidateRealName(name));

        /// <summary>
        /// The length limit is tested at both edges: 6 and 16 characters pass, while 5 and 17 fail.
        /// </summary>
        [Theory]
        [InlineData("123456", "654321", null)]
        [InlineData("123456", "abcdefghij123456", null)]
        [InlineData("123456", "12345", "密码长度为6-16位")]
        [InlineData("123456", "abcdefghij1234567", "密码长度为6-16位")]
        [InlineData("123456", "abc 1234", "密码不能包含空格")]
        [InlineData("123456", "密码密码密码", "密码不能包含中文")]
        [InlineData("123456", "vuser1", "密码不能与用户名相同")]
        [InlineData("123456", "123456", "新密码不能与原密码相同")]
        [InlineData("", "654321", "请输入原密码")]
        [InlineData("123456", "", "请输入新密码")]
        public void Passwords(string old, string pw, string message)
        {
            // Leftover dialogs are removed so that GameObject.Find below returns this call's
            // dialog.
            foreach (DialogXlch left in Object.FindObjectsOfType<DialogXlch>()) Object.DestroyImmediate(left.gameObject); // an earlier test's
            // This username matches the "vuser1" row, which must be rejected as equal to the
            // username.
            SelfUserInfo.Username = "vuser1";
            GlobalData.HasBindOtherAccount = string.Empty;
            var m = new GameObject("ModifyPwd").AddComponent<ModifyPW>();
            m.OldPw_Input = new GameObject("old").AddComponent<UIInput>();
            m.NewPw_Input = new GameObject("new").AddComponent<UIInput>();
            m.OldPw_Input.value = old;
            m.NewPw_Input.value = pw;
            // The flag is cleared first, so the assertion below sees only what DoModify set.
            GlobalData.isConnecting = false;
            typeof(ModifyPW).GetMethod("DoModify", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m, null);
            // The dialog is read without a null check, so every case, accepted ones included,
            // needs a Dialog/Label object.
            GameObject dialog = GameObject.Find("Dialog/Label");
            string shown = dialog.GetComponent<UILabel>()?.text;
            Object.DestroyImmediate(dialog.transform.parent.gameObject);
            Object.DestroyImmediate(m.gameObject);
            // isConnecting must be true exactly when no error message is expected.
            Assert.Equal(message == null, GlobalData.isConnecting);
            if (message != null) Assert.Contains(message, shown);
        }
    }
}
