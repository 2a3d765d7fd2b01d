/// <summary>
/// WebAPIの戻りコード (DB_Download が失敗時に返す値)
/// </summary>
public class WebAPI {
	public const int RET_CODE_MAINTENANCE = 119;		// メンテナンス
	public const int RET_CODE_ILLEGAL_REQUEST = 403;	// 不正なリクエスト
	public const int RET_CODE_USER_NOT_EXSIST = 404;	// ユーザーが存在しない
	public const int RET_CODE_SYSTEM_ERROR = 500;		// システムエラー
	public const int RET_CODE_BUSINESS_ERROR = 600;		// 通信失敗
}
