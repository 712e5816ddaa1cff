/*
 *
 *  インバータ別情報
 *
 */

using System.Collections.Generic;

using DriveWizard.Component.Database;
using DriveWizard.Utils.DataItem;

namespace DriveWizard.Model.Basic
{
    /// <summary>
    /// Caches database-derived tables for one inverter: alarm maps, parameter and monitor lists,
    /// category maps, favorites, units and register-number links. Each table has its own field. A
    /// Set method stores the reference it is given, and the matching Get method returns that same
    /// reference, so the caller and this cache share one instance and later edits on either side
    /// show through. Nothing is copied or checked, and each getter returns null until its setter
    /// has run.
    /// </summary>
    public class InverterDbData
    {
        //--------------------------------------------------------------------------
        // エラー・アラーム関連
        //--------------------------------------------------------------------------

        /// <summary>DB用のエラー情報キャッシュ</summary>
        private Dictionary<int, string> mDbAlarmInfoMapAbnormality;
        /// <summary>
        /// This field holds the map registered under the type "alarm", while the field above holds
        /// the one registered under "fault"; both use int keys and string values.
        /// </summary>
        private Dictionary<int, string> mDbAlarmInfoMapMinorFailure;

        /// <summary>DB用のエラーキャッシュ（詳細テキスト）</summary>
        private Dictionary<string, Dictionary<string, string>> mDbAlarmText;

        /// <summary>
        /// Routes the map by type: "fault" goes to the first alarm field and "alarm" to the second.
        /// Matching is exact and case-sensitive, so "Fault", null or any other string is ignored
        /// without error and leaves both fields unchanged. Passing null data with a known type
        /// empties that slot.
        /// </summary>
        public void SetAlarmInfoMap(string type, Dictionary<int, string> data)
        {
            if ("fault".Equals(type))
            {
                mDbAlarmInfoMapAbnormality = data;
            }
            else if ("alarm".Equals(type))
            {
                mDbAlarmInfoMapMinorFailure = data;
            }
        }

        /// <summary>
        /// Uses the same exact, case-sensitive type keys as SetAlarmInfoMap. For example, after
        /// SetAlarmInfoMap("alarm", m), GetAlarmInfoMap("alarm") returns m, but
        /// GetAlarmInfoMap("ALARM") returns null.
        /// </summary>
        public Dictionary<int, string> GetAlarmInfoMap(string type)
        {
            // Stays null for an unknown type, and also for a known type whose map has not been set
            // yet, so callers cannot tell these two cases apart.
            Dictionary<int, string> data = null;
            if ("fault".Equals(type))
            {
                data = mDbAlarmInfoMapAbnormality;
            }
            else if ("alarm".Equals(type))
            {
                data = mDbAlarmInfoMapMinorFailure;
            }
            return data;
        }

        /// <summary>
        /// Replaces the whole nested text map at once. The outer and inner dictionaries are kept as
        /// given, so later changes the caller makes to them show through GetAlarmTextMap.
        /// </summary>
        public void SetAlarmTextMap(Dictionary<string, Dictionary<string, string>> data)
        {
            mDbAlarmText = data;
        }

        public Dictionary<string, Dictionary<string, string>> GetAlarmTextMap()
        {
            return mDbAlarmText;
        }

        //--------------------------------------------------------------------------
        // パラメータ関連
        //--------------------------------------------------------------------------

        // サブカテゴリDBのリスト（全パラメータ）
        private DbPagerSubCategoryModel mDbPagerSubCategoryModel;

        // カテゴリDBのリスト
        private DbPagerCategoryModel mDbPagerCategoryModel;

        /// <summary>
        /// String-keyed category-to-subcategory lookup; it is filled only through
        /// SetCategorySubCategoryMap and stays null until then.
        /// </summary>
        private Dictionary<string, string> mCategorySubCategoryMap;

        public void SetDbPagerSubCategoryModel(DbPagerSubCategoryModel data)
        {
            mDbPagerSubCategoryModel = data;
        }
        public DbPagerSubCategoryModel GetDbPagerSubCategoryModel()
        {
            return mDbPagerSubCategoryModel;
        }

        /// <summary>
        /// The category model is stored here, in mDbPagerCategoryModel, which is a different field
        /// from the one behind SetCategoryNameList, even though both hold a DbPagerCategoryModel.
        /// </summary>
        public void SetPagerCategoryList(DbPagerCategoryModel data)
        {
            mDbPagerCategoryModel = data;
        }
        public DbPagerCategoryModel GetPagerCategoryList()
        {
            return mDbPagerCategoryModel;
        }

        public void SetCategorySubCategoryMap(Dictionary<string, string> data)
        {
            mCategorySubCategoryMap = data;
        }

        public Dictionary<string, string> GetCategorySubCategoryMap()
        {
            return mCategorySubCategoryMap;
        }

        //--------------------------------------------------------------------------

        // DBでモニタ情報のリスト
        private DbPagerParameterModel mMonitorAllList;

        public void SetMonitorAllList(DbPagerParameterModel data)
        {
            mMonitorAllList = data;
        }

        public DbPagerParameterModel GetMonitorAllList()
        {
            return mMonitorAllList;
        }

        //--------------------------------------------------------------------------

        // DBでモニタ情報のリスト（Parameter No＋Item）
        private Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> mMonitorParameterMap;
        /// <summary>
        /// The monitor map, the parameter map and the star-only parameter map are three independent
        /// fields, so setting one never updates the others.
        /// </summary>
        public void SetMonitorParameterMap(Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> data)
        {
            mMonitorParameterMap = data;
        }

        public Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> GetMonitorParameterMap()
        {
            return mMonitorParameterMap;
        }

        //--------------------------------------------------------------------------

        // DBでパラメータ情報のリスト
        private Dictionary<string, string> mMonitorParameterSubCategoryMap;
        public void SetMonitorParameterSubCategoryMap(Dictionary<string, string> data)
        {
            mMonitorParameterSubCategoryMap = data;
        }

        public Dictionary<string, string> GetMonitorParameterSubCategoryMap()
        {
            return mMonitorParameterSubCategoryMap;
        }

        //--------------------------------------------------------------------------

        // DBでパラメータ情報のリスト（Parameter No＋Item）
        private Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> mParameterParameterMap;
        public void SetParameterParameterMap(Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> data)
        {
            mParameterParameterMap = data;
        }

        public Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> GetParameterParameterMap()
        {
            return mParameterParameterMap;
        }

        //--------------------------------------------------------------------------

        // DBでパラメータ情報のリスト（Parameter No＋Item）
        private Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> mParameterParameterStarOnlyMap;
        /// <summary>
        /// Kept apart from mParameterParameterMap, so a caller that needs both the full map and the
        /// star-only map must set each one separately.
        /// </summary>
        public void SetParameterParameterMapStarOnly(Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> data)
        {
            mParameterParameterStarOnlyMap = data;
        }

        public Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> GetParameterParameterMapStarOnly()
        {
            return mParameterParameterStarOnlyMap;
        }

        //--------------------------------------------------------------------------

        // パラメータのカテゴリ名リスト
        private DbPagerCategoryModel mParameterCategoryList;

        /// <summary>
        /// Writes mParameterCategoryList, not mDbPagerCategoryModel, so GetPagerCategoryList does
        /// not see the value set here.
        /// </summary>
        public void SetCategoryNameList(DbPagerCategoryModel data)
        {
            mParameterCategoryList = data;
        }

        public DbPagerCategoryModel GetCategoryNameList()
        {
            return mParameterCategoryList;
        }

        //--------------------------------------------------------------------------

        private static Dictionary<string, bool> mCategoryCollectMap;

        /// <summary>
        /// mCategoryCollectMap is static, so this setter replaces the map for every InverterDbData
        /// instance at once.
        /// </summary>
        public void SetCategoryCollectMap(Dictionary<string, bool> data)
        {
            mCategoryCollectMap = data;

        }

        /// <summary>
        /// Because the field is static, this returns the map most recently set through any
        /// instance, and it can be non-null even on an instance that never called the setter.
        /// </summary>
        public Dictionary<string, bool> GetCategoryCollectMap()
        {
            return mCategoryCollectMap;
        }

        //--------------------------------------------------------------------------

        // パラメータのカテゴリ名リスト
        private Dictionary<string, string> mSubCategoryMap;

        public void SetParameterSubCategoryMap(Dictionary<string, string> data)
        {
            mSubCategoryMap = data;
        }

        public Dictionary<string, string> GetParameterSubCategoryMap()
        {
            return mSubCategoryMap;
        }

        //--------------------------------------------------------------------------

        // DBでパラメータ全件のリスト
        private DbPagerParameterModel mParameterAllList;

        /// <summary>
        /// The full list and the star-only list below are separate fields; setting one leaves the
        /// other as it was.
        /// </summary>
        public void SetParameterAllList(DbPagerParameterModel data)
        {

            mParameterAllList = data;


        }


        public DbPagerParameterModel GetParameterAllList()
        {
            return mParameterAllList;
        }

        //--------------------------------------------------------------------------

        // DBでパラメータ全件のリスト（初期表示以外☆のパラメータを含まないリスト）
        private DbPagerParameterModel mParameterAllListStarOnly;

        public void SetParameterAllListStarOnly(DbPagerParameterModel data)
        {
            mParameterAllListStarOnly = data;
        }

        public DbPagerParameterModel GetParameterAllListStarOnly()
        {
            return mParameterAllListStarOnly;
        }

        //--------------------------------------------------------------------------

        // パラメータ設定表示非表示判定用キャッシュ
        // .中分類
        //   .小分類
        private Dictionary<string, Dictionary<string, List<ParameterLineData>>> mParameterShowHideList;

        /// <summary>
        /// The outer key is the middle classification and the inner key is the small
        /// classification, as the field comment outlines. The nested structure is stored as given,
        /// without copying.
        /// </summary>
        public void SetParameterShowHideList(Dictionary<string, Dictionary<string, List<ParameterLineData>>> data)
        {
            mParameterShowHideList = data;
        }

        public Dictionary<string, Dictionary<string, List<ParameterLineData>>> GetParameterShowHideList()
        {
            return mParameterShowHideList;
        }

        //--------------------------------------------------------------------------

        // パラメータをカテゴリーリストからリストに変更
        // 大分類のリスト
        // 大分類
        //   .中分類のリスト
        // 大分類
        //   .中分類
        //     .小分類のリスト
        private List<List<string>> mParameterCategorySubCategoryList;

        /// <summary>
        /// Holds a list of string lists, replaced as a whole; the inner lists are shared with the
        /// caller.
        /// </summary>
        public void SetParameterCategorySubCategoryList(List<List<string>> data)
        {
            mParameterCategorySubCategoryList = data;

        }


        public List<List<string>> GetParameterCategorySubCategoryList()
        {
            return mParameterCategorySubCategoryList;
        }

        //--------------------------------------------------------------------------
        // モニタのビットチェック関連

        // DBでモニタのビット情報のリスト
        // No.
        //   1桁目
        private Dictionary<string, List<string>> mMonitorBitInfo;

        public void SetMonitorBitInfo(Dictionary<string, List<string>> data)
        {
            mMonitorBitInfo = data;
        }

        public Dictionary<string, List<string>> GetMonitorBitInfo()
        {
            return mMonitorBitInfo;

        }

        //--------------------------------------------------------------------------
        // 除数情報

        /// <summary>除数情報のリスト</summary>
        /// <value>
        /// 0：当該レジスタは 16 ビット符号なし数としてモニタして下さい。
        /// 1：当該レジスタは 16 ビット符号なし数としてモニタして下さい。
        /// 1-5：当該レジスタは 16 ビット符号付きの数としてモニタして下さい。
        /// 2：当該レジスタは符号付き整数として 32bit でモニタして下さい。
        /// 3：当該レジスタは符号なし整数として 32bit でモニタして下さい。
        /// </value>
        private Dictionary<string, int> mParameterDivision;

        /// <summary>
        /// Stores the divisor table keyed by parameter-number string. The int codes described on
        /// the field are not checked here, so any value passed in is kept.
        /// </summary>
        public void SetParameterDivisionInfo(Dictionary<string, int> data)
        {
            mParameterDivision = data;
        }

        public Dictionary<string, int> GetParameterDivisionInfo()
        {
            return mParameterDivision;
        }

        //--------------------------------------------------------------------------

        // お気に入りのパラメータ（１個だけ）
        private Dictionary<int, string> mFavoritParameter;

        public void SetFavoritParameter(Dictionary<int, string> data)
        {
            mFavoritParameter = data;
        }

        public Dictionary<int, string> GetFavoritParameter()
        {
            return mFavoritParameter;
        }

        //--------------------------------------------------------------------------
        // モード別お気に入りパラメータ（全件）

        private Dictionary<int, List<string>> mFavoriteAllList;

        /// <summary>
        /// Keeps one favorite list per mode type and creates the dictionary the first time it is
        /// called. An existing entry for the same type is removed before Add, because
        /// Dictionary.Add throws on a duplicate key, so the net effect is a replace. For example,
        /// SetFavoriteAll(2, a) followed by SetFavoriteAll(2, b) leaves a single entry, and
        /// GetFavoriteAll(2) returns b. A null list is stored like any other value.
        /// </summary>
        public void SetFavoriteAll(int type, List<string> list)
        {
            if (mFavoriteAllList == null)
            {
                // A freshly created dictionary is empty, so the duplicate check is needed only in
                // the else branch.
                mFavoriteAllList = new Dictionary<int, List<string>>();
            }
            else
            {
                if (mFavoriteAllList.ContainsKey(type))
                {
                    mFavoriteAllList.Remove(type);
                }
            }
            mFavoriteAllList.Add(type, list);
        }

        /// <summary>
        /// Returns null both before any SetFavoriteAll call and for a type that was never set, the
        /// same result as for a stored null list. When an entry exists, the stored list itself is
        /// returned, not a copy.
        /// </summary>
        public List<string> GetFavoriteAll(int type)
        {
            List<string> list = null;
            if (mFavoriteAllList != null)
            {
                // The ContainsKey guard avoids the KeyNotFoundException that the indexer would
                // throw for a missing type.
                if (mFavoriteAllList.ContainsKey(type))
                {
                    list = mFavoriteAllList[type];
                }
            }
            return list;
        }

        //--------------------------------------------------------------------------

        // モニタパラメータ表示情報キャッシュ

        // key=レジスタNo value=パラメータ名
        private Dictionary<string, List<object>> mAllParameterName;

        /// <summary>
        /// The values are lists of object, so their elements are whatever the caller put in;
        /// nothing here checks or constrains them.
        /// </summary>
        public void SetAllParameterName(Dictionary<string, List<object>> data)
        {
            mAllParameterName = data;
        }

        public Dictionary<string, List<object>> GetAllParameterName()
        {
            return mAllParameterName;
        }

        //--------------------------------------------------------------------------

        // パラメータの単位リスト
        // No.
        private Dictionary<int, string> mUnitsMap;

        public void SetUnitsMap(Dictionary<int, string> map)
        {
            mUnitsMap = map;
        }

        public Dictionary<int, string> GetUnitsMap()
        {
            return mUnitsMap;
        }

        //--------------------------------------------------------------------------
        // modbus経由での接続テスト

        // DBでモニタ情報のリスト（Parameter No＋Item）
        private Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> mMonitorAndParameterAllList;

        /// <summary>
        /// Holds a combined table in a field separate from the monitor-only and parameter-only maps
        /// above.
        /// </summary>
        public void SetMonitorParameterAllList(Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> list)
        {
            mMonitorAndParameterAllList = list;
        }

        public Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> GetMonitorParameterAllList()
        {
            return mMonitorAndParameterAllList;
        }

        //--------------------------------------------------------------------------

        /// <summary>旧レジスタNoと新レジスタNoの対応表</summary>
        private Dictionary<int, string> mOldRegNoNewRegNoLinkMap;

        /// <summary>
        /// Stores the register-number link table, with int keys and string values, exactly as
        /// given.
        /// </summary>
        public void SetOldRegNoNewRegNoLinkMap(Dictionary<int, string> dict)
        {
            mOldRegNoNewRegNoLinkMap = dict;
        }

        public Dictionary<int, string> GetOldRegNoNewRegNoLinkMap()
        {
            return mOldRegNoNewRegNoLinkMap;
        }

        //--------------------------------------------------------------------------
        // ドライブワイザー上に表示されているパラメータの数分のパラメータNoのリスト
        private List<string> mAllParameterNo;

        /// <summary>
        /// Replaces the whole list of parameter numbers; the caller and this cache share the same
        /// List instance.
        /// </summary>
        public void SetAllParameterNo(List<string> list)
        {
            mAllParameterNo = list;
        }

        public List<string> GetAllParameterNo()
        {
            return mAllParameterNo;
        }

    }
}
