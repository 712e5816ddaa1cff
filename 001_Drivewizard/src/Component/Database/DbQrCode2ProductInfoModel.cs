/*
 * Turns product data from a web lookup result or from a stored history entry into a QrInfoData,
 * and matches a scanned model string against the inverter master table. Both converters fill a
 * throwaway instance field by field and then call GetProductDetail. GetProductDetail packs seven
 * public values into Item and seven more into MemberOnly, in a fixed order.
 * DbQrCodeHistory.AddHistory reads those values back by position, so reordering the MakeItem calls
 * changes which value lands in which database column. findProductModel uses no instance state and
 * only reads the database.
 */
using DriveWizard.Model.Basic;
using DriveWizard.Utils;
using System;
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using System.Text.RegularExpressions;
using DriveWizard.Component.Database.Data;

namespace DriveWizard.Component.Database
{
    class DbQrCode2ProductInfoModel
    {
        string qrCode = "";
        /// <summary>
        /// Stays false unless convertQrCodeInfo copies the flag from the web result. The history
        /// converter leaves it false.
        /// </summary>
        bool isLogin = false;

        /// <summary>
        /// Values for QrInfoData.Item, in index order 0 to 6 as GetProductDetail adds them.
        /// serial_no at index 1 is the key AddHistory uses to replace older rows.
        /// </summary>
        string product_id;
        string serial_no;
        string product_model;
        string product_series;
        string voltage_class;
        string capacity;
        string shipped_firmver;

        /// <summary>
        /// Values for QrInfoData.MemberOnly, in index order 0 to 6. AddHistory stores them only
        /// when IsLogin is true.
        /// </summary>
        string current_firmver;
        string update_time;
        string update_user;
        string product_name;
        string comment;
        string application_name;
        string application_code;

        /////////////////////////////////////////////////////////////////////

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private DbQrCode2ProductInfoModel()
        {
        }

        //////////////////////////////////////////////////////////////////////////

        private QrInfoData GetProductDetail(bool isQrHistory)
        {
            //取得したデータでQrInfoDataをつくる
            return new QrInfoData
            {
                Timestamp = DbUtil.Time(),
                IsLogin = this.isLogin,
                QrCode = this.qrCode,
                Item = {
                            // items
                            MakeItem(this.product_id),
                            MakeItem(this.serial_no),
                            MakeItem(this.product_model),
                            MakeItem(this.product_series),
                            MakeItem(this.voltage_class),
                            MakeItem(this.capacity),
                            MakeItem(this.shipped_firmver)
                            },
                MemberOnly = {
                        // memberOnlyItems
                        MakeItem(this.current_firmver),
                        MakeItem(this.update_time),
                        MakeItem(this.update_user),
                        MakeItem(this.product_name),
                        MakeItem(this.comment),
                        MakeItem(this.application_name),
                        MakeItem(this.application_code) }
            };
        }

        /// <summary>
        /// Every field goes through this overload, so each QrInfoItem gets an empty Name and
        /// entries are told apart only by their position.
        /// </summary>
        private QrInfoItem MakeItem(string value)
        {
            return MakeItem("", value);
        }

        private QrInfoItem MakeItem(string name, string value)
        {
            if (name == null)
            {
                name = "";
            }

            // A null field becomes an empty string, so readers such as AddHistory can use Value
            // without null checks. For example, a web result with no comment yields an item whose
            // Value is empty.
            if (value == null)
            {
                value = "";
            }

            return new QrInfoItem { Name = name, Value = value };
        }

        //////////////////////////////////////////////////////////

        /// <summary>
        /// 読み取った型式に一致する機種をマスターから検索する
        /// </summary>
        /// <param name="fullProductModel"></param>
        /// <returns></returns>
        public static string findProductModel(string fullProductModel)
        {
            // Stays empty when no master row matches, so callers get the same empty result for
            // missing input and for no match.
            var result = "";

            if (fullProductModel == null || fullProductModel.Length <= 0)
            {
                return "";
            }

            // 全モデル検索
            foreach (Vmaster_inverter_manager model in DbApi.OpenDatabase().Query<Vmaster_inverter_manager>("SELECT product_model FROM master_inverter_manager;"))
            {
                // The try sits inside the loop, so a row that throws is logged and the search
                // moves on to the next row instead of ending. Such a row might hold a pattern
                // Regex rejects or a null product_model.
                try
                {
                    // 読み取った型式全体で正規表現比較
                    var isMatch = Regex.IsMatch(fullProductModel, model.product_model.ToString());
                    // Each master product_model is used as an unanchored regular expression, so it
                    // matches anywhere in the scanned text; for example, "AB1" matches "XAB1-2".
                    // When the pattern finds nothing, an exact string comparison is tried instead.
                    // For example, a master value "A+B" fails as a pattern against the text "A+B"
                    // but passes this equality test.
                    if (!isMatch)
                    {
                        isMatch = model.product_model.ToString().Equals(fullProductModel);
                    }
                    if (isMatch)
                    {
                        // マスター記載 機種が含まれていれば、OKとする
                        result = model.product_model.ToString();
                        // The first matching row wins, so with no ORDER BY in the query the result
                        // depends on the row order the database returns.
                        break;
                    }
                }
                catch (Exception e)
                {
                    LogUtil.d("findProductModel", e.Message);
                }
            }

            return result;
        }

        ////////////////////////////////////////////////////////

        public static QrInfoData convertQrCodeInfo(ProductInfoResult data, string qrCode)
        {
            DbQrCode2ProductInfoModel model = new DbQrCode2ProductInfoModel();

            //ここにwebから取ったデータを変換して渡す
            model.qrCode = qrCode;
            // data.product_info is dereferenced for every field, so it must not be null. The
            // copied login flag later decides whether AddHistory persists the MemberOnly values.
            model.isLogin = data.isLogin;
            model.product_id = data.product_info.product_id;
            model.serial_no = data.product_info.serial_no;
            model.product_model = data.product_info.product_model;
            model.product_series = data.product_info.product_series;
            model.voltage_class = data.product_info.voltage_class;
            model.capacity = data.product_info.capacity;
            model.shipped_firmver = data.product_info.shipped_firmver;
            model.current_firmver = data.product_info.current_firmver;
            model.update_time = data.product_info.update_time;
            model.update_user = data.product_info.update_user;
            model.product_name = data.product_info.product_name;
            model.comment = data.product_info.comment;
            model.application_name = data.product_info.application_name;
            model.application_code = data.product_info.application_code;

            return model.GetProductDetail(false);
        }

        ////////////////////////////////////////////////////////

        public static QrInfoData convertHistory2QrCodeInfo(QrHistoryData data, int index)
        {
            // index must lie within data.ItemList, and every value is read from that one entry.
            // isLogin is not copied, so the result has IsLogin false even when the entry holds
            // member-only values. Saving that result through AddHistory therefore stores only the
            // public columns.
            DbQrCode2ProductInfoModel model = new DbQrCode2ProductInfoModel();

            // ここに履歴のデータを変換して渡す
            model.qrCode = data.ItemList[index].QrCode;
            model.product_id = data.ItemList[index].ProductId;
            model.serial_no = data.ItemList[index].SerialNo;
            model.product_model = data.ItemList[index].ProductModel;
            model.product_series = data.ItemList[index].ProductSeries;
            model.voltage_class = data.ItemList[index].VoltageClass;
            model.capacity = data.ItemList[index].Capacity;
            model.shipped_firmver = data.ItemList[index].ShippedFirmver;
            model.current_firmver = data.ItemList[index].CurrentFirmver;
            model.update_time = data.ItemList[index].UpdateTime;
            model.update_user = data.ItemList[index].UpdateUser;
            model.product_name = data.ItemList[index].ProductName;
            model.comment = data.ItemList[index].Comment;
            model.application_name = data.ItemList[index].ApplicationName;
            model.application_code = data.ItemList[index].ApplicationCode;

            return model.GetProductDetail(true);
        }
    }
}
