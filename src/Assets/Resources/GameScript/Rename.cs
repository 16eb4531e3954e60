/*
 * Name and avatar entry form. OnEnable shows a random avatar from 0 to 9, and the icon button
 * cycles through the avatars. BtnOK validates the trimmed name, stores it with the avatar index
 * and returns to Win3CompetitionSelect. A blank name is ignored silently, and any other rejection
 * shows a tip.
 */
using UnityEngine;
using System.Text;

public class Rename : MonoBehaviour
{
    private GameObject obj;
    private GameObject ico;
    private UIInput inputName;
    private int icoIndex;
    private void Awake()
    {
        obj = transform.FindChild("BtnOk").gameObject;
        UIEventListener.Get(obj).onClick = BtnOK;
        inputName = transform.FindChild("InputName").GetComponent<UIInput>();
        ico = transform.FindChild("Ico").gameObject;
        UIEventListener.Get(ico).onClick = ChangeIco;
    }
    private void OnEnable()
    {
        icoIndex = Random.Range(0,10);
        SwitchIco(icoIndex);
    }
    private void BtnOK( GameObject obj )
    {
        string name= inputName.value.Trim();//去掉左右空
		if(string.IsNullOrEmpty(name))
		{
			return;
		}
        //最大字符限制 【12个字符】
        if( Encoding.ASCII.GetBytes( name ).Length > 12 )
        {
            Page3ShowPage.ShowTip( Localization.Get("InvalidNameLen"));
            return;
        }

        // A name is accepted only when the word filter does not return "*" and CheckName passes;
        // ASCII.GetBytes above yields one byte per character, so the 12 limit counts characters.
        FilterText.InitFilter();
        if (FilterText.FilterData(name) != "*" && CheckName( name) )
        {
            //设置名字
            PlayerGameStatusSys.SetString(GameDataKey.PersonName.ToString(), name);
            //设置头像
            PlayerGameStatusSys.SetInt(GameDataKey.PersonIndex.ToString(), icoIndex);
            //跳回选择对战模式接口
            GameChampionship.showWindows("Win3CompetitionSelect", true);
        }
        else
        {
            Page3ShowPage.ShowTip(Localization.Get("NameErr"));
        }
    }
    //换头像
    private void ChangeIco(GameObject obj)
    {
        // Wraps from 9 back to 0, matching the 0 to 9 range OnEnable draws from.
        if (icoIndex == 9)
        {
            icoIndex = 0;
        }
        else
        {
            icoIndex += 1;
        }
        SwitchIco(icoIndex);
    }
    private void SwitchIco(int index)
    {
        for (int i = 0; i < ico.transform.FindChild("Ico").childCount; i++)
        {
            ico.transform.FindChild("Ico").GetChild(i).gameObject.SetActive(false);
        }
        ico.transform.FindChild("Ico/ico" + index).gameObject.SetActive(true);
    }
    private bool CheckName(string name)
    {
        if (name.Contains(" "))
            return false;
        // The name must be 2 to 12 characters from the CJK ideograph block, Latin letters, digits
        // or underscore, so "A" or "Tom!" fails.
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[\\u4e00-\\u9fa5a-zA-Z0-9_]{2,12}$");
        return regex.IsMatch(name);
    }
}
