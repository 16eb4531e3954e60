public enum UIPageName
{
	None = 0,
	Page1HomePage = 1,
	Page2NewbiePacks = 2,
	Page3ShowPage = 3,
	Page4LevelPage = 4,
	Page7GameOver = 7,
	Page10BuyMoto = 10,
	Page11RefitPage = 11,
	Page17MainPage = 17,
	Page18StorePage = 18,
}
