/// <summary>
/// Names thirteen finger-guide prompts, covering list, purchase, upgrade, reward and title buttons
/// plus the in-game demo and the three prop hints, with explicit values 0 through 12 so a stored or
/// compared integer keeps its meaning.
/// </summary>
public enum FingerConductType
{
    Page3Buy = 0,                         //摩托车列表页，购买按钮手势
    Page3Refit = 1,                       //摩托车列表页，改装按钮手势
    Page3Start = 2,                       //摩托车列表页，开始游戏按钮手势
    Page6Begin = 3,                       //场景选择页游戏开始时的手势引到
    Page10Buy = 4,                        //摩托车购买页，急速达到按钮的手势引到
    Page10Continue = 5,                   //摩托车购买页，维持竞速继续购买的手势引导
    Page11Refit = 6,                      //摩托车改装页，氮气加速器升级购买手势引到
    Page12Receive = 7,                    //奖励页，领取按钮手势引导
    TitleMenuBack = 8,                    //标题界面，返回按钮引导
    PlayGame = 9,                         //游戏页面演示
    Invincible = 10,                      //无敌
    Missile = 11,                         //导弹
    Nitrogen = 12                         //氮气 
}
