/*
 * Shows a tutorial finger only for the step that equals the saved progress value, and advances
 * that value when a shown step finishes. Progress is one saved int: NextStep reads it, and Done
 * writes the entry of steps that follows the finished step, but only when that is larger, so
 * progress never moves back. CloseIfShowing and Hide can complete a step only after
 * ShowIfNecessary has set currentStep and activated the object.
 */
using UnityEngine;

//新手引导手势：一条保存的引导顺序，只有下一个未完成的步骤才显示
public class FingerConduct : MonoBehaviour
{
    //引导步骤的顺序（5、6 未使用）
    private static readonly int[] steps = new int[] { 0, 1, 2, 3, 4, 7, 8, 9, 10, 11, 12, 13 };

    private int currentStep = -1;                                   //正在显示的步骤，-1 为没有
    private FingerConductType currentType;

    void Awake()
    {
        // The object hides itself at start, so nothing shows until ShowIfNecessary activates it.
        ComponentFactory.Register(this);
        gameObject.SetActive(false);
    }

    //下一个未完成的步骤（全部完成后为最后一步 + 1）
    private int NextStep()
    {
        return PlayerGameStatusSys.GetInt(GameDataKey.FingerConduct.ToString(), 0);
    }

    public bool ShowIfNecessary(int step, FingerConductType where)
    {
        if (step != NextStep())
        {
            return false;
        }
        currentStep = step;
        currentType = where;
        gameObject.SetActive(true);
        return true;
    }

    //该步骤还没有完成
    public bool HasNotShowing(int step)
    {
        // True for the saved step and every later one, e.g. with progress 7, steps 7 and 9 are
        // true and step 4 is false.
        return step >= NextStep();
    }

    //完成正在显示的步骤并隐藏
    public void CloseIfShowing()
    {
        if (IsShowing())
        {
            Done(currentStep);
        }
        Hide();
    }

    //隐藏，步骤不算完成；返回按钮的引导在离开奖励窗口时即完成
    public void Hide()
    {
        // Only a finger shown for TitleMenuBack counts as done on a plain Hide; for any other type
        // the saved step stays unchanged.
        if (IsShowing() && currentType == FingerConductType.TitleMenuBack)
        {
            Done(currentStep);
        }
        currentStep = -1;
        gameObject.SetActive(false);
    }

    public bool IsShowing()
    {
        return gameObject.activeSelf && currentStep >= 0;
    }

    private void Done(int step)
    {
        // The fallback is one past the last entry (13 + 1 = 14) when no entry is larger than the
        // finished step; finishing 4 gives 7, because 5 and 6 are not in the list.
        int next = steps[steps.Length - 1] + 1;
        for (int i = 0; i < steps.Length; i++)
        {
            if (steps[i] > step)
            {
                next = steps[i];
                break;
            }
        }
        // A smaller or equal value is not written, so finishing an earlier step again cannot lower
        // the saved progress.
        if (next > NextStep())
        {
            PlayerGameStatusSys.SetInt(GameDataKey.FingerConduct.ToString(), next);
            PlayerGameStatusSys.Flush();
        }
    }
}
