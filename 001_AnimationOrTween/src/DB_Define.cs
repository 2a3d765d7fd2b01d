/// <summary>
/// DBアクセスのエラーコード (DB_Download が返す値)
/// </summary>
public class DB_Define {
	public const int DB_ERROR_CLIENT403 = 403;
	public const int DB_ERROR_CLIENT404 = 404;
	public const int DB_ERROR_SERVER500 = 500;
}
