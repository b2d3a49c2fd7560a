/// <summary>
/// The invite reward. The invite happens in an outside social app, which saves "inviteRewarded".
/// </summary>
public class DataInvite : Singleton<DataInvite> {
    public bool NeedShowInviteLock() {
        return Singleton<GameSaveData>.Instance.Load("inviteRewarded") != "1";
    }
}
