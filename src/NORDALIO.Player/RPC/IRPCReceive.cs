using System.Collections.Generic;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.PassWord;

namespace NORDALIO.RPC;

/// <summary>
/// 播放器→Unity UI 的调用 (RPCUtil2 客户端, 无返回值 = 不等回复)
/// </summary>
public interface IRPCReceive
{
    void GameInfoList(List<NETDATA_GameInfo> list);
    void GameInfoSendOver(int count);
    void StatisticsList(List<NETDATA_Statistics> list);
    void StatisticsSendOver(int count);
    void PlayingGameProgressInfo(NETDATA_PlayingGameProgressInfo info);
    void PayInfo(NETDATA_PayInfo info);
    void ShowEMC(bool stop);
    void PlayOver();
    void GameState(NETENUM_GAME_STATE state);
    void PrepareGame();
    void PlayGame();
    void VersionInfo(NETDATA_VersionInfo info);
    void PlayerInfo(NETDATA_PlayerInfo info);
}

/// <summary>
/// Unity UI→播放器 的调用 (UIRpcService 实现, UIConnectInit 里 RPCUtil2.CreatServer)
/// </summary>
public interface IRPCSend
{
    void LoadGames();
    void GetReports();
    void States();
    void SelectGame(NETDATA_SelectGameInfo info);
    void SelectPayMode(NETDATA_PaySelectedInfo info);
    void PayResult(NETDATA_PayResult result);
    void SetEmail(NETDATA_EmailInfo info);
    void ChangeTab(ETabName tab);
    void UpdateSoftWare();
    void SetGameSetting(NETDATA_GameSettingPara para);
    void OutPutGameSetting(string file);
    void InputGameSetting(string file);
    PassWordService.PWState InputPw(string pw);
    void SetSystemSettings(NETDATA_SystemSettings settings);
    void SetPaymentSettings(NETDATA_PaymentSettings settings);
    void SetLanguage(NETDATA_RPCInitPara para);
}

public enum NETENUM_GAME_STATE
{
    GameIdle,
    GamePay,
    GamePlay,
}

/// <summary>
/// 界面语言 (中 英 法 俄 波 德 西)
/// </summary>
public enum LANGUAGE_TYPE
{
    Chinese,
    English,
    French,
    Russian,
    Polish,
    German,
    Spanish,
}
