/// <summary>
/// Where the banner ad belongs: in the game, or only beside dialogs.
/// </summary>
public class BannerController : Singleton<BannerController> {
    public enum BANNER_TYPE {
        game = 0,
        non_game = 1
    };

    public BANNER_TYPE bannerType = BANNER_TYPE.game;

    public bool IsNonGameType() {
        return bannerType != BANNER_TYPE.game;
    }
}
