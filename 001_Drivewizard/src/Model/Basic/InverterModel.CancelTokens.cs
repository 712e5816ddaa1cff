/*
 * Keeps the inverter model's cancellation state and loads its parameter data. Each background job
 * (general, monitor repeat, parameter repeat, verify repeat, auto-tuning data repeat, auto-tuning,
 * traceback) has its own CancellationTokenSource field. The lifecycle is Create, then work that
 * polls the matching Is…Cancel, then Discard. Create polls every 10 ms until the previous source
 * has been set to null, or until a loop limit runs out. The same file also does three other jobs:
 * it keeps the favourite flags in step across the parameter maps, the star-only list and the
 * show/hide lines; it fills the InverterDbData cache on a background task; and it reads
 * tuning-mode show/hide attributes over Memobus into edit and show flag arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Drivewizard.Application;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Extension;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using static DriveWizard.Component.Database.DbPagerParameterModel;

namespace DriveWizard.Model.Basic
{
    public partial class InverterModel : Ixbeza.Xamarin.Framework.Base.ModelBase
    {
        /// <summary>
        /// パラメータ情報を設定する
        /// </summary>
        /// <param name="parameterNo">処理するパラメータ番号</param>
        /// <param name="isSettingFavoriteParameter">お気に入りに設定するか</param>
        public static void SetParameterParameterEditMap(string parameterNo, bool isSettingFavoriteParameter)
        {
            /// お気に入りの設定情報を更新する
            string lowerParamNo = parameterNo.ToLower();
            // The parameter map is keyed by lower-case parameter number, so every lookup below
            // lowers the key first.
            var targetParameterData = InverterInformation.GetInstance().GetInverterDbData().GetParameterParameterMap();
            // Yields null when the number is unknown. A null here also blocks the star-only
            // insertion and the later append to the favourites list.
            DbPagerParameterModel.Category.SubCategory.Item targetParameter = targetParameterData.ContainsKey(parameterNo.ToLower()) ? targetParameterData[lowerParamNo] : null;
            // Flags the shared item object itself, so any list that holds this same item sees the
            // change.
            if (targetParameter != null)
            {
                /// 該当パラメータ名が存在する場合は設定状況を更新する
                targetParameter.isFavoriteParameter = isSettingFavoriteParameter;
            }
            // Star-only map: the subset of parameters that the star-only query returned when the
            // database was loaded.
            var targetParameterDataOnlyStar = InverterInformation.GetInstance().GetInverterDbData().GetParameterParameterMapStarOnly();
            DbPagerParameterModel.Category.SubCategory.Item targetParameterOnlyStar = targetParameterDataOnlyStar.ContainsKey(parameterNo.ToLower()) ? targetParameterDataOnlyStar[parameterNo.ToLower()] : null;
            // A parameter that exists in the main map but not in the star-only map is inserted by
            // reference. From then on both maps point at one Item instance.
            if(targetParameterOnlyStar == null && targetParameter != null)
            {
                /// お気に入り設定一覧パラメータ名が存在しない場合は作成する
                InverterInformation.GetInstance().GetInverterDbData().GetParameterParameterMapStarOnly()[parameterNo.ToLower()] = targetParameter;
                // The item is a reference type (it can be null), so this aliases the same object
                // that was flagged above.
                targetParameterOnlyStar = targetParameter;
            }
            if (targetParameterOnlyStar != null)
            {
                // Runs for items already in the star-only map and for those just added. For an
                // added item it writes the same flag a second time on the same object.
                targetParameterOnlyStar.isFavoriteParameter = isSettingFavoriteParameter;
            }
            /// お気に入り一覧の処理
            bool isExit = false;
            // When a match is found, the index of the matching entry is left here; otherwise it
            // equals the list count.
            int targetIndex = 0;
            List<Category.SubCategory.Item> favoriteParameterList = null;
            // The star-only category list is the container for favourites. Only its first
            // category's first subcategory is ever read or written here.
            List<DbPagerParameterModel.Category> favoriteParameterAllList = InverterInformation.GetInstance().GetInverterDbData().GetParameterAllListStarOnly().categoryList;
            // Zero categories means no favourite has been stored yet for this model. That case
            // creates a wrapper below when adding.
            if (favoriteParameterAllList.Count > 0)
            {
                // Assumes a non-empty category list always has at least one subcategory.
                favoriteParameterList = favoriteParameterAllList[0].subCategoryList[0].parameterList;
                // Linear, case-insensitive search. For example, with favourites "B1-01" and
                // "C1-02", searching "c1-02" stops with isExit true and targetIndex 1.
                for (targetIndex = 0; targetIndex < favoriteParameterList.Count; targetIndex++)
                {
                    // Both sides are lowered, so entries stored with any letter case still match.
                    if (string.CompareOrdinal(favoriteParameterList[targetIndex].parameterNo.ToLower(), parameterNo.ToLower()) == 0)
                    {
                        isExit = true;
                        break;
                    }
                }
            }
            else
            {
                // This detached list is only attached to the model if a parameter is actually
                // added below. Otherwise it is discarded.
                favoriteParameterList = new List<Category.SubCategory.Item>();
            }
            // Adding a favourite changes only the favourites list and the item flags. The
            // show/hide lines are updated only in the removal branch below.
            if (isSettingFavoriteParameter)
            {
                /// お気に入り設定一覧にパラメータ名が存在しない場合、追加する。または、一度も設定していない
                if ((isExit == false) && targetParameter != null)
                {
                    // Appends at the end, so favourites are kept in the order in which they were
                    // added.
                    favoriteParameterList.Add(targetParameter);
                    /// 一度も設定していない場合はダミー作って代入する
                    if (favoriteParameterAllList.Count == 0)
                    {
                        // Builds a one-category, one-subcategory pager model whose parameter list
                        // is the same list object the item was just added to.
                        List<DbPagerParameterModel.Category.SubCategory> subCategoryList = new List<DbPagerParameterModel.Category.SubCategory>();
                        {
                            DbPagerParameterModel.Category.SubCategory subCategory = new DbPagerParameterModel.Category.SubCategory();
                            // Fixed IDs "0" and "00" give the placeholder category and subcategory
                            // the same shape as a database-loaded model.
                            subCategory.subCategoryId = "00";
                            subCategory.parameterList = favoriteParameterList;
                            subCategoryList.Add(subCategory);
                            List<DbPagerParameterModel.Category> categoryList = new List<DbPagerParameterModel.Category>();
                            {
                                DbPagerParameterModel.Category category = new DbPagerParameterModel.Category();
                                category.categoryId = "0";
                                category.subCategoryList = subCategoryList;
                                categoryList.Add(category);
                                DbPagerParameterModel pagerModel = new DbPagerParameterModel();
                                // Tags the new model with the connected inverter's ID before it
                                // replaces the star-only list.
                                pagerModel.inverterId = InverterInformation.GetInstance().GetInverterInfo().GetInverterId();
                                pagerModel.categoryList = categoryList;
                                // Stores the new model as the star-only list, so later calls find
                                // it through GetParameterAllListStarOnly.
                                InverterInformation.GetInstance().GetInverterDbData().SetParameterAllListStarOnly(pagerModel);
                            }
                        }
                    }
                }
            }
            else
            {
                /// お気に入り設定一覧にパラメータ名が存在する場合は削除する
                if (isExit)
                {
                    // The equality test is the same lower-case comparison as the search above, so
                    // when isExit is true a match is expected. The null check still guards the
                    // Remove.
                    Category.SubCategory.Item deleteTargetParameter = favoriteParameterList.FirstOrDefault(x => x.parameterNo.ToLower() == lowerParamNo);
                    if(deleteTargetParameter != null)
                    {
                        // Removes the first matching entry only. Duplicates are not created by the
                        // add path.
                        favoriteParameterList.Remove(deleteTargetParameter);
                    }
                }
                /// お気に入り設定状態を一括設定する
                Dictionary<string, Dictionary<string, List<ParameterLineData>>> parameterMonitorShowHideMap = InverterInformation.GetInstance().GetInverterDbData().GetParameterShowHideList();
                // Walks every parameter of the full list to find which category and subcategory
                // key leads to the show/hide lines that must be updated.
                foreach (DbPagerParameterModel.Category categoryModel in InverterInformation.GetInstance().GetInverterDbData().GetParameterAllList().categoryList)
                {
                    foreach (DbPagerParameterModel.Category.SubCategory subCategoryModel in categoryModel.subCategoryList)
                    {
                        foreach (DbPagerParameterModel.Category.SubCategory.Item itemModel in subCategoryModel.parameterList)
                        {
                            // Uses substring containment, not equality. For example, "a1" matches
                            // both "a1-01" and "a1-02", and each match then looks for a line in
                            // its own subcategory.
                            if (itemModel.parameterNo.ToLower().Contains(parameterNo.ToLower()))
                            {
                                // Indexing the map throws KeyNotFoundException if the parameter's
                                // category or subcategory ID has no entry in the show/hide map.
                                foreach (ParameterLineData itemMonitorModel in parameterMonitorShowHideMap[categoryModel.categoryId][subCategoryModel.subCategoryId])
                                {
                                    // Line IDs have the form "<subcategory>-NN" and are also
                                    // matched by containment.
                                    if (itemMonitorModel.GetParameterNo().ToLower().Contains(parameterNo.ToLower()))
                                    {
                                        itemMonitorModel.SetIsFavoriteParameter(isSettingFavoriteParameter);
                                        // Only the first matching line in that subcategory is
                                        // updated for each matching item.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// タスクキャンセルトークンを作成する
        /// </summary>
        public async Task CreateTaskCancelToken()
        {
            // Blocks until any earlier operation has discarded the general token, or about 10 s
            // have passed. After that the token is replaced regardless.
            await WaitToken();
            // The previous source is only dereferenced. It is neither cancelled nor disposed here.
            cancelToken = null;
            // From here on, IsTaskCancel observes this source, and TaskCancel and Dispose can
            // signal it.
            cancelToken = new CancellationTokenSource();
        }

        /// <summary>
        /// タスクキャンセルトークンを破棄する
        /// </summary>
        public void DiscardCancelToken()
        {
            // Setting the field to null is what releases a waiting WaitToken and lets the next
            // CreateTaskCancelToken go ahead.
            LogUtil.d(logTag, "DiscardCancelToken()");
            cancelToken = null;
        }

        /// <summary>
        /// Polls the general token every 10 ms until it is null. With loop starting at 1000 and the
        /// exit test requiring loop &lt; 0, up to 1001 delays occur, which is at least about 10 s.
        /// </summary>
        public async Task WaitToken()
        {
            // Bounds the wait, so a caller that never discards its token stalls the next Create
            // for about 10 s rather than forever.
            int loop = 1000;
            while (true)
            {
                if (cancelToken == null || loop < 0)
                {
                    break;
                }
                else
                {
                    loop--;
                    await Task.Delay(10);
                }
            }
            LogUtil.d(logTag, "WaitToken()  End cancelToken:" + cancelToken);
        }

        /// <summary>
        /// Waits for five of the token fields to be cleared by their owners. The auto-tuning and
        /// traceback tokens are not checked.
        /// </summary>
        public async Task WaitTaskCancel()
        {
            // Allows 51 polls of 10 ms, so at least about half a second, before forcing the fields
            // clear.
            int loop = 50;
            while (true)
            {
                // Exits as soon as every listed operation has discarded its own token.
                if (cancelToken == null && monitorDataRepeatCancelToken == null && parameterDataRepeatCancelToken == null && verifyDataRepeatCancelToken == null && autoTuningDataRepeatCancelToken == null)
                {
                    break;
                }
                else if (loop < 0)
                {
                    // On timeout the five fields are nulled without calling Cancel. Any task still
                    // holding those sources keeps running unless it was already signalled.
                    DiscardCancelToken();
                    DiscardMonitorDataRepeatCancelToken();
                    DiscardParameterDataRepeatCancelToken();
                    DiscardVerifyDataRepeatCancelToken();
                    DiscardAutoTuningDataRepeatCancelToken();
                    break;
                }
                else
                {
                    loop--;
                    await Task.Delay(10);
                }
            }
            LogUtil.d(logTag, "WaitTaskCancel()  End cancelToken:" + cancelToken);
        }

        /// <summary>
        /// Signals six token sources but keeps every field set. Each running operation is expected
        /// to notice through its Is…Cancel check and then discard its own token. The auto-tuning
        /// token is cancelled separately by AutoTuningTokenCancel.
        /// </summary>
        public void TaskCancel()
        {
            LogUtil.d(logTag, "TaskCancel()");
            // Each field may be null when its operation is not running, so every Cancel is
            // guarded.
            if (cancelToken != null)
            {
                cancelToken.Cancel();
            }
            if (monitorDataRepeatCancelToken != null)
            {
                monitorDataRepeatCancelToken.Cancel();
            }
            if (parameterDataRepeatCancelToken != null)
            {
                parameterDataRepeatCancelToken.Cancel();
            }
            if(verifyDataRepeatCancelToken != null)
            {
                verifyDataRepeatCancelToken.Cancel();
            }
            if (autoTuningDataRepeatCancelToken != null)
            {
                autoTuningDataRepeatCancelToken.Cancel();
            }
            if (tracebackCancelToken != null)
            {
                tracebackCancelToken.Cancel();
            }
        }

        /// <summary>
        /// Used inside the synchronous read methods as a checkpoint. It does nothing when no
        /// general token exists, so work started without CreateTaskCancelToken can never be
        /// cancelled here.
        /// </summary>
        private void IsTaskCancel()
        {
            if (cancelToken != null)
            {
                if (cancelToken.Token.IsCancellationRequested)
                {
                    LogUtil.d(logTag, "IsTaskCancel() Cancel");
                    // Passing the token lets catch blocks tell which source raised the
                    // cancellation.
                    throw new OperationCanceledException(cancelToken.Token);
                }
            }
        }
        /// <summary>
        /// モニターデータリピート処理タスクキャンセルトークンを作成する
        /// </summary>
        public async Task CreateMonitorDataRepeatCancelToken()
        {
            // Waits up to about 5 s (501 polls of 10 ms) for the previous monitor repeat to
            // discard its token.
            await WaitMonitorToken();
            monitorDataRepeatCancelToken = null;
            monitorDataRepeatCancelToken = new CancellationTokenSource();
        }

        /// <summary>
        /// モニターデータリピート処理タスクキャンセルトークンを破棄する
        /// </summary>
        public void DiscardMonitorDataRepeatCancelToken()
        {
            LogUtil.d(logTag, "DiscardMonitorDataRepeatCancelToken()");
            monitorDataRepeatCancelToken = null;
        }

        /// <summary>
        /// モニターデータリピート処理タスクキャンセルトークンを取得する
        /// </summary>
        public CancellationToken getMonitorDataRepeatCancelToken()
        {
            // With no monitor source, callers get an immediate OperationCanceledException instead
            // of a default token that can never be cancelled.
            if (monitorDataRepeatCancelToken == null)
            {
                throw new OperationCanceledException();
            }
            return monitorDataRepeatCancelToken.Token;
        }

        /// <summary>
        /// Same polling scheme as WaitToken, but with loop starting at 500, which allows at least
        /// about 5 s.
        /// </summary>
        public async Task WaitMonitorToken()
        {
            int loop = 500;
            while (true)
            {
                if (monitorDataRepeatCancelToken == null || loop < 0)
                {
                    break;
                }
                else
                {
                    loop--;
                    await Task.Delay(10);
                }
            }
            LogUtil.d(logTag, "WaitMonitorToken() End");
        }

        /// <summary>
        /// モニターデータリピート処理のキャンセルトークンが要求された場合は例外を発生させる。
        /// </summary>
        public void IsMonitorDataRepeatCancel()
        {
            // A discarded (null) source is treated as "not cancelled" here, while the getter above
            // throws for the same state.
            if (monitorDataRepeatCancelToken != null)
            {
                if (monitorDataRepeatCancelToken.Token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(monitorDataRepeatCancelToken.Token);
                }
            }
        }
        /// <summary>
        /// パラメータデータリピート処理タスクキャンセルトークンを作成する
        /// </summary>
        public async Task CreateParameterDataRepeatCancelToken()
        {
            // Waits up to about 5 s for the previous parameter repeat to clear its token before
            // replacing it.
            await WaitParameterToken();
            parameterDataRepeatCancelToken = null;
            parameterDataRepeatCancelToken = new CancellationTokenSource();
        }
        /// <summary>
        /// パラメータデータリピート処理タスクキャンセルトークンを破棄する
        /// </summary>
        public void DiscardParameterDataRepeatCancelToken()
        {
            LogUtil.d(logTag, "DiscardParameterDataRepeatCancelToken()");
            parameterDataRepeatCancelToken = null;
        }
        /// <summary>
        /// パラメータデータリピート処理タスクキャンセルトークンを取得する
        /// </summary>
        public CancellationToken getParameterDataRepeatCancelToken()
        {
            // Throws rather than handing back a default token when the parameter repeat has no
            // live source.
            if (parameterDataRepeatCancelToken == null)
            {
                throw new OperationCanceledException();
            }
            return parameterDataRepeatCancelToken.Token;
        }

        /// <summary>
        /// Polls every 10 ms for up to 501 iterations before giving up and letting the caller
        /// overwrite the token.
        /// </summary>
        public async Task WaitParameterToken()
        {
            int loop = 500;
            while (true)
            {
                if (parameterDataRepeatCancelToken == null || loop < 0)
                {
                    break;
                }
                else
                {
                    loop--;
                    await Task.Delay(10);
                }
            }
            LogUtil.d(logTag, "WaitParameterToken() End");
        }

        /// <summary>
        /// パラメータデータリピート処理のキャンセルトークが要求された場合は例外を発生させる。
        /// </summary>
        public void IsParameterDataRepeatCancel()
        {
            // Returns quietly when the parameter repeat source was never created or has already
            // been discarded.
            if (parameterDataRepeatCancelToken != null)
            {
                if (parameterDataRepeatCancelToken.Token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(parameterDataRepeatCancelToken.Token);
                }
            }
        }
        /// <summary>
        /// ベリファイデータリピート処理タスクキャンセルトークンを作成する
        /// </summary>
        public async Task CreateVerifyDataRepeatCancelToken()
        {
            // Waits up to about 5 s for the previous verify repeat to discard its token.
            await WaitVerifyToken();
            verifyDataRepeatCancelToken = null;
            verifyDataRepeatCancelToken = new CancellationTokenSource();
        }
        /// <summary>
        /// ベリファイデータリピート処理タスクキャンセルトークンを破棄する
        /// </summary>
        public void DiscardVerifyDataRepeatCancelToken()
        {
            LogUtil.d(logTag, "DiscardVerifyDataRepeatCancelToken()");
            verifyDataRepeatCancelToken = null;
        }

        /// <summary>
        /// ベリファイデータリピート処理のキャンセルトークが要求された場合は例外を発生させる。
        /// </summary>
        public void IsVerifyDataRepeatCancel()
        {
            // Returns quietly when no verify repeat source exists. It throws only once Cancel has
            // been requested on the current source.
            if (verifyDataRepeatCancelToken != null)
            {
                if (verifyDataRepeatCancelToken.Token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(verifyDataRepeatCancelToken.Token);
                }
            }
        }

        /// <summary>
        /// Same bounded 10 ms polling as the other 500-iteration waits.
        /// </summary>
        public async Task WaitVerifyToken()
        {
            int loop = 500;
            while (true)
            {
                if (verifyDataRepeatCancelToken == null || loop < 0)
                {
                    break;
                }
                else
                {
                    loop--;
                    await Task.Delay(10);
                }
            }
            LogUtil.d(logTag, "WaitVerifyToken() End");
        }
        /// <summary>
        /// ベリファイデータリピート処理タスクキャンセルトークンを取得する
        /// </summary>
        public CancellationToken getVerifyDataRepeatCancelToken()
        {
            // Throws when the verify repeat is not running, so a caller cannot start with a token
            // that can never be cancelled.
            if (verifyDataRepeatCancelToken == null)
            {
                throw new OperationCanceledException();
            }
            return verifyDataRepeatCancelToken.Token;
        }

        /// <summary>
        /// オートチューニンググ補助画面処理タスクキャンセルトークンを作成する
        /// </summary>
        public async Task CreateAutoTuningDataRepeatCancelToken()
        {
            // Waits up to about 5 s for the previous auto-tuning data repeat to discard its token.
            await WaitAutoTuningDataRepeatToken();
            autoTuningDataRepeatCancelToken = null;
            autoTuningDataRepeatCancelToken = new CancellationTokenSource();
        }

        /// <summary>
        /// オートチューニングデータリピート処理タスクキャンセルトークンを破棄する
        /// </summary>
        public void DiscardAutoTuningDataRepeatCancelToken()
        {
            LogUtil.d(logTag, "DiscardAutoTuningDataRepeatCancelToken()");
            autoTuningDataRepeatCancelToken = null;
        }

        /// <summary>
        /// オートチューニングデータリピート処理タスクキャンセルトークンを取得する
        /// </summary>
        public CancellationToken getAutoTuningDataRepeatCancelToken()
        {
            // Throws OperationCanceledException when the auto-tuning data repeat has no source.
            if (autoTuningDataRepeatCancelToken == null)
            {
                throw new OperationCanceledException();
            }
            return autoTuningDataRepeatCancelToken.Token;
        }

        /// <summary>
        /// Polls every 10 ms for up to 501 iterations for the auto-tuning data repeat token to
        /// become null.
        /// </summary>
        public async Task WaitAutoTuningDataRepeatToken()
        {
            int loop = 500;
            while (true)
            {
                if (autoTuningDataRepeatCancelToken == null || loop < 0)
                {
                    break;
                }
                else
                {
                    loop--;
                    await Task.Delay(10);
                }
            }
            LogUtil.d(logTag, "WaitAutoTuningDataRepeatToken() End");
        }

        /// <summary>
        /// データリピート処理のキャンセルトークが要求された場合は例外を発生させる。
        /// </summary>
        public void IsAutoTuningDataRepeatCancel()
        {
            // Returns quietly when no auto-tuning data repeat source exists.
            if (autoTuningDataRepeatCancelToken != null)
            {
                if (autoTuningDataRepeatCancelToken.Token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(autoTuningDataRepeatCancelToken.Token);
                }
            }
        }
        /// <summary>
        /// オートチューニンググ補助画面処理タスクキャンセルトークンを作成する
        /// </summary>
        public async Task CreateAutoTuningCancelToken()
        {
            // This token is separate from the auto-tuning data repeat token. Only
            // AutoTuningTokenCancel signals it; TaskCancel does not.
            await WaitAutoTuningToken();
            autoTuningCancelToken = null;
            autoTuningCancelToken = new CancellationTokenSource();
        }
        /// <summary>
        /// オートチューニンググ補助画面処理タスクキャンセルトークンを終了する
        /// </summary>
        public void AutoTuningTokenCancel()
        {
            // Cancels without clearing the field. The auto-tuning task still has to call
            // DiscardAutoTuningCancelToken before a new one can be created without waiting.
            LogUtil.d(logTag, "AutoTuningTokenCancel()");
            if (autoTuningCancelToken != null)
            {
                autoTuningCancelToken.Cancel();
            }
        }

        /// <summary>
        /// オートチューニンググ補助画面処理タスクキャンセルトークンを破棄する
        /// </summary>
        public void DiscardAutoTuningCancelToken()
        {
            // Nulling the field releases any WaitAutoTuningToken that is currently polling.
            LogUtil.d(logTag, "DiscardAutoTuningCancelToken()");
            autoTuningCancelToken = null;
        }

        /// <summary>
        /// Bounded wait of about 5 s for the auto-tuning token to be discarded.
        /// </summary>
        public async Task WaitAutoTuningToken()
        {
            int loop = 500;
            while (true)
            {
                if (autoTuningCancelToken == null || loop < 0)
                {
                    break;
                }
                else
                {
                    loop--;
                    await Task.Delay(10);
                }
            }
            LogUtil.d(logTag, "WaitAutoTuningToken() End");
        }

        /// <summary>
        /// データリピート処理のキャンセルトークが要求された場合は例外を発生させる。
        /// </summary>
        public void IsAutoTuningCancel()
        {
            // Returns quietly when no auto-tuning source exists.
            if (autoTuningCancelToken != null)
            {
                if (autoTuningCancelToken.Token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(autoTuningCancelToken.Token);
                }
            }
        }

        /// <summary>
        /// トレースバック処理タスクキャンセルトークンを作成する
        /// </summary>
        public async Task CreateTracebackCancelToken()
        {
            // Waits up to about 5 s for the previous traceback operation to clear its token.
            await WaitTracebackToken();
            tracebackCancelToken = null;
            tracebackCancelToken = new CancellationTokenSource();
        }

        /// <summary>
        /// トレースバック処理タスクキャンセルトークンを終了する
        /// </summary>
        public void TracebackTokenCancel()
        {
            // Cancels only the traceback source. TaskCancel also signals this one.
            LogUtil.d(logTag, "TracebackTokenCancel()");
            if (tracebackCancelToken != null)
            {
                tracebackCancelToken.Cancel();
            }
        }

        /// <summary>
        /// トレースバック処理タスクキャンセルトークンを破棄する
        /// </summary>
        public void DiscardTracebackCancelToken()
        {
            // Clearing the field lets a pending CreateTracebackCancelToken proceed at once.
            LogUtil.d(logTag, "DiscardTracebackCancelToken()");
            tracebackCancelToken = null;
        }

        /// <summary>
        /// Bounded wait of about 5 s for the traceback token to become null.
        /// </summary>
        public async Task WaitTracebackToken()
        {
            int loop = 500;
            while (true)
            {
                if (tracebackCancelToken == null || loop < 0)
                {
                    break;
                }
                else
                {
                    loop--;
                    await Task.Delay(10);
                }
            }
            LogUtil.d(logTag, "WaitTracebackToken() End");
        }

        /// <summary>
        /// データリピート処理のキャンセルトークが要求された場合は例外を発生させる。
        /// </summary>
        public void IsTracebackCancel()
        {
            // Returns quietly when no traceback source exists.
            if (tracebackCancelToken != null)
            {
                if (tracebackCancelToken.Token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(tracebackCancelToken.Token);
                }
            }
        }

        //--------------- SmartOperator用のDB読込処理 ---------------//
        /// <summary>
        /// SmartOperatorのDeviceStrage情報を読み込む
        /// </summary>
        public void ReadSmartOperatorDb()
        {
            // Runs on the thread pool and is not awaited. This method returns before loading
            // finishes, and any exception stays inside the unobserved task.
            Task.Run(() =>
            {
                LogUtil.d(logTag, "ReadSmartOperatorDb() Start");
                // A new cache object replaces the one held by InverterInformation. It is
                // registered before it is filled and registered again after several stages.
                InverterDbData inverterDb = new InverterDbData();
                InverterInformation inverterInfo = InverterInformation.GetInstance();
                inverterInfo.SetInverterDbData(inverterDb);
                //FaultInfo、AlarmInfoを読み込む
                inverterDb.SetAlarmInfoMap("fault", DbAlarmInfo.GetAlarmInfoMap("fault"));
                inverterDb.SetAlarmInfoMap("alarm", DbAlarmInfo.GetAlarmInfoMap("alarm"));
                inverterDb.SetAlarmTextMap(DbAlarmInfo.GetAlarmTextMap());

                inverterInfo.SetInverterDbData(inverterDb);

                /// SubCategoryModelをセットする
                DbPagerSubCategoryModel dbPagerSubCategoryModel = DbPagerCategory.GetSubCategoryList();
                // This subcategory model is kept in a local, because it also drives the show/hide
                // map built further down.
                inverterDb.SetDbPagerSubCategoryModel(dbPagerSubCategoryModel);

                /// 監視一覧用のカテゴリモデルを作成する
                DbPagerCategoryModel dbMonitorCategoryModel = DbPagerCategory.GetMonitorCategoryList(false);
                inverterDb.SetPagerCategoryList(dbMonitorCategoryModel);

                /// カテゴリ最初のサブカテゴリマップを作成する
                Dictionary<string, string> categorySubCategoryMap = DbPagerParameterCommonProcessing.GetCategoryFirstSubCategoryMap();
                inverterDb.SetCategorySubCategoryMap(categorySubCategoryMap);

                /// 監視パラメータのデーターベースを取得する
                /// 先にモニタ全情報を取得する
                DbPagerParameterModel dbMonitorParameterModel = DbPagerMonitorParameter.GetMonitorParameterList(true);
                inverterDb.SetMonitorAllList(dbMonitorParameterModel);

                Dictionary<string, Category.SubCategory.Item> monitorParameterMap = new Dictionary<string, Category.SubCategory.Item>();
                Dictionary<string, string> monitorParameterSubCategoryMap = new Dictionary<string, string>();
                foreach (Category category in dbMonitorParameterModel.categoryList)
                {
                    foreach (Category.SubCategory subCategory in category.subCategoryList)
                    {
                        foreach (Category.SubCategory.Item parameter in subCategory.parameterList)
                        {
                            // 共通パラメータ、仕様パラメータ以外はマップから除外する
                            if (subCategory.subCategoryId.CompareTo("U0") != 0)
                            {
                                // Keys are lower-cased to match the lookups elsewhere.
                                // Dictionary.Add throws if two monitor parameters lower-case to
                                // the same number.
                                monitorParameterMap.Add(parameter.parameterNo.ToLower(), parameter);
                                // Records each parameter's subcategory under the same key, so the
                                // two maps stay aligned one to one.
                                monitorParameterSubCategoryMap.Add(parameter.parameterNo.ToLower(), subCategory.subCategoryId);
                            }
                        }
                    }
                }
                inverterDb.SetMonitorParameterMap(monitorParameterMap);
                inverterDb.SetMonitorParameterSubCategoryMap(monitorParameterSubCategoryMap);
                /// パラメータ情報のマップを取得する
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> addParameterList = DbPagerParameterSetting.GetParameterMap(false, false);
                inverterDb.SetParameterParameterMap(addParameterList);
                // Maps each parameter's register address to its parameter number. Add throws
                // ArgumentException if two parameters share an address.
                Dictionary<int, string> oldRegNoNewRegNoLinkMap = new Dictionary<int, string>();
                foreach (KeyValuePair<string, Category.SubCategory.Item> keyValuePair in addParameterList)
                {
                    Category.SubCategory.Item item = keyValuePair.Value;
                    int key = item.address;
                    string value = item.parameterNo;
                    oldRegNoNewRegNoLinkMap.Add(key, value);
                }
                inverterDb.SetOldRegNoNewRegNoLinkMap(oldRegNoNewRegNoLinkMap);
                /// ★パラメータ名がマップと一致するもの全情報を取得する
                Dictionary<string, Category.SubCategory.Item> parameterMapStarOnly = DbPagerParameterSetting.GetParameterMap(true, false);
                inverterDb.SetParameterParameterMapStarOnly(parameterMapStarOnly);
                /// 監視一覧用のパラメータ区分の管理情報を最新に更新する
                Dictionary<string, int> parameterDivisionInfo = DbPagerMonitorParameter.GetParameterDivision(InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                inverterDb.SetParameterDivisionInfo(parameterDivisionInfo);
                /// お気に入りのパラメータ情報を取得する
                Dictionary<int, string> favoritParameter = DbPagerParameterSetting.GetFavoriteParameter(InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                inverterDb.SetFavoritParameter(favoritParameter);
                /// お気に入り全情報を取得する
                List<string> favoriteList = DbPagerMonitorParameter.GetFavoriteAll();
                inverterDb.SetFavoriteAll(DbConstantInfo.ParameterType.MonitorParameter, favoriteList);
                inverterInfo.SetInverterDbData(inverterDb);

                /// カテゴリ名一覧を取得する
                /// 「診断・その他」は除外する
                inverterDb.SetCategoryNameList(DbPagerCategory.GetParameterSettingCategoryList(false));
                /// カテゴリと対象サブカテゴリ一覧のマップを作成する
                /// 「診断・その他」は除外する
                inverterDb.SetCategoryCollectMap(DbPagerCategory.GetCategoryIdCollectMap());
                /// モデル毎のサブカテゴリ情報を取得する
                /// 「診断・その他」は除外する
                inverterDb.SetParameterSubCategoryMap(DbPagerCategory.GetSubCategoryList(false));
                /// モデル毎のパラメータ情報を取得する
                /// 「診断・その他」は除外する
                inverterDb.SetParameterAllList(DbPagerParameterSetting.GetParameterSettingList(false));
                /// モデル毎の★パラメータ情報を取得する
                /// 「診断・その他」は除外する
                inverterDb.SetParameterAllListStarOnly(DbPagerParameterSetting.GetParameterSettingList(true));

                /// カテゴリ毎のサブカテゴリ内のパラメータリストを作成する
                Dictionary<string, Dictionary<string, List<ParameterLineData>>> showHideMap = new Dictionary<string, Dictionary<string, List<ParameterLineData>>>();
                // Holds one list of subcategory IDs per category, in the same order as the
                // show/hide map is filled.
                List<List<string>> parameterList = new List<List<string>>();
                DbPagerSubCategoryModel allCategoryModel = dbPagerSubCategoryModel;
                foreach (DbPagerSubCategoryModel.Category category in allCategoryModel.categoryList)
                {
                    Dictionary<string, List<ParameterLineData>> subMap = new Dictionary<string, List<ParameterLineData>>();
                    List<string> subList = new List<string>();
                    foreach (DbPagerSubCategoryModel.Category.SubCategory subCategory in category.subCategoryList)
                    {
                        // Each subcategory gets 100 placeholder lines. These are the lines whose
                        // favourite flag SetParameterParameterEditMap updates.
                        List<ParameterLineData> itemList = CreateParameterShowHideData(subCategory.subCategoryId);
                        // Dictionary.Add throws if a category lists the same subcategory ID twice.
                        subMap.Add(subCategory.subCategoryId, itemList);
                        subList.Add(subCategory.subCategoryId);
                    }
                    // The outer key is the category ID. SetParameterParameterEditMap indexes it
                    // with the categoryId of the parameter list, so both sources must use the same
                    // IDs.
                    showHideMap.Add(category.categoryId, subMap);
                    parameterList.Add(subList);
                }
                inverterDb.SetParameterShowHideList(showHideMap);
                /// カテゴリ毎のサブカテゴリ名一覧を作成する
                inverterDb.SetParameterCategorySubCategoryList(parameterList);
                /// お気に入り一覧を取得する
                List<string> favoriteListAll = DbPagerParameterSetting.GetFavoriteAll();
                inverterDb.SetFavoriteAll(DbConstantInfo.ParameterType.Parameter, favoriteListAll);

                /// 特殊タイプパラメータを取得する
                Dictionary<string, List<object>> allParameterNameMap = DbOperationParameterSetting.GetAllParameterName();
                inverterDb.SetAllParameterName(allParameterNameMap);
                List<string> allParameterNoList = DbOperationParameterSetting.GetAllParameterNo();
                inverterDb.SetAllParameterNo(allParameterNoList);

                inverterInfo.SetInverterDbData(inverterDb);

                /// 監視パラメータの全情報を取得する
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterAllMap = new Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item>();
                // Reads the parameter map with different flags from the earlier calls, and merges
                // it with the monitor map into one lookup.
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMap = DbPagerParameterSetting.GetParameterMap(false, true);
                // The monitor entries are added first and the parameter entries second, through
                // the project's AddRange extension on dictionaries.
                parameterAllMap.AddRange(monitorParameterMap);
                parameterAllMap.AddRange(parameterMap);
                inverterDb.SetMonitorParameterAllList(parameterAllMap);

                inverterInfo.SetInverterDbData(inverterDb);

                /// モニタリングビット情報を取得してInverterInformationに格納
                Dictionary<string, List<string>> monitorBitInfo = DbPagerMonitorParameter.GetMonitorParameterBitInfoAll();
                inverterDb.SetMonitorBitInfo(monitorBitInfo);

                inverterInfo.SetInverterDbData(inverterDb);

                LogUtil.d(logTag, "ReadSmartOperatorDb() End");
            });
        }

        /// <summary>
        /// パラメータ表示、非表示形式の対象データを作成する。
        /// </summary>
        /// <param name="subCategory">サブカテゴリ</param>
        /// <returns>パラメータ行データのリスト</returns>
        private List<ParameterLineData> CreateParameterShowHideData(string subCategory)
        {
            // Builds the fixed grid of lines for one subcategory. For example, "A1" yields IDs
            // "A1-00" through "A1-99".
            List<ParameterLineData> parameterList = new List<ParameterLineData>();
            ParameterLineData itemModel;
            string sc = subCategory + "-";
            for (int i = 0; i < 100; i++)
            {
                // PadLeft pads single-digit indexes to two characters, so 7 becomes "07". The loop
                // never goes past 99, so three digits never occur.
                string id = sc + i.ToString().PadLeft(2, '0');
                // The same text is passed as both constructor arguments.
                itemModel = new ParameterLineData(id, id);
                parameterList.Add(itemModel);
            }
            return parameterList;
        }

        /// <summary>
        /// Releases all resource used by the <see cref="T:Ixbeza.Xamarin.Framework.Base.ModelBase"/> object.
        /// </summary>
        /// <remarks>Call <see cref="Dispose"/> when you are finished using the
        /// <see cref="T:Ixbeza.Xamarin.Framework.Base.ModelBase"/>. The <see cref="Dispose"/> method leaves the
        /// <see cref="T:Ixbeza.Xamarin.Framework.Base.ModelBase"/> in an unusable state. After calling
        /// <see cref="Dispose"/>, you must release all references to the
        /// <see cref="T:Ixbeza.Xamarin.Framework.Base.ModelBase"/> so the garbage collector can reclaim the memory
        /// that the <see cref="T:Ixbeza.Xamarin.Framework.Base.ModelBase"/> was occupying.</remarks>
        protected override void Dispose(bool disposing)
        {
            // Managed clean-up only runs on an explicit Dispose, not from a finalizer path.
            if (disposing)
            {
                // Dropping the callback first stops this model from being notified while its tasks
                // are being cancelled.
                mNotifyCallback = null;
                // Signals the running operations but leaves their token fields set.
                TaskCancel();
                // The null-conditional call skips the reset when no connection manager exists.
                ApplicationInformation.GetInstance().GetInverterConnectionManager()?.UpdateNotifyCallback(null);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 選択されたチューニングモードのパラメータ表示、非表示情報を取得する
        /// </summary>
        /// <param name="data">処理対象のチューニングモード情報</param>
        /// <returns>指定されたチューニングモードのパラメータ表示、非表示情報</returns>
        public async Task<ResultCheckDisplayShowHideData> ReadTuningModeShowHideAsync(string[] data)
        {
            LogUtil.d(logTag, "ReadTuningModeShowHideAsync() start");
            // Runs the blocking Memobus exchange on the thread pool. Creating the token first
            // makes this read wait for any earlier general operation to finish.
            ResultCheckDisplayShowHideData result = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                // This call catches its own exceptions, so the discard below is reached on
                // success, on failure and on cancellation.
                ResultCheckDisplayShowHideData result2 = ReadTuningModeShowHide(data);
                // Discarding releases the next CreateTaskCancelToken caller, which may be polling
                // in WaitToken.
                DiscardCancelToken();
                return result2;
            });
            // The result object is always created by the synchronous read, so GetResult is safe to
            // call here.
            LogUtil.d(logTag, "ReadTuningModeShowHideAsync() end:" + result.GetResult());
            return result;
        }

        /// <summary>
        /// 選択されたチューニングモードのパラメータ表示、非表示情報を取得する
        /// </summary>
        /// <param name="data">処理対象のチューニングモード情報</param>
        /// <returns>指定されたチューニングモードのパラメータ表示、非表示情報</returns>
        private ResultCheckDisplayShowHideData ReadTuningModeShowHide(string[] data)
        {
            ResultCheckDisplayShowHideData result = new ResultCheckDisplayShowHideData();
            // Starts as Failure. An exception caught below keeps a failure code, and only a fully
            // decoded read sets Success.
            int resultCode = Component.Memobus.Constants.Result.Failure;
            try
            {
                LogUtil.d(logTag, "ReadTuningModeShowHide start");

                /// 現在のモードが対象用表示、非表示モードの場合は定数情報の表示、非表示定数は取得しない
                MemobusCommandInfo readCommandInfo = MemobusCommandCreator.CreateParameterShowHideAttributeCommandInfo(data, 129, 0, false);
                // A synchronous round trip through the connection manager. The returned info
                // carries both the receive status and the command holding the data read back.
                MemobusCommandInfo readCommandInfoDone = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(readCommandInfo, 1);
                int receiveResult = readCommandInfoDone.GetReceiveResult();
                // A transport failure returns straight away with a Failure result and no flag
                // arrays set.
                if (receiveResult == Component.Memobus.Constants.Result.Failure)
                {
                    LogUtil.e(logTag, "ReadTuningModeShowHide() Error:" + resultCode);
                    resultCode = Component.Memobus.Constants.Result.Failure;
                    result.SetResult(resultCode);
                    return result;
                }
                else if (resultCode == 0 || receiveResult == Component.Memobus.Constants.Result.Cancel)
                {
                    LogUtil.e(logTag, "ReadTuningModeShowHide() Cancel");
                    resultCode = Component.Memobus.Constants.Result.Cancel;
                    result.SetResult(resultCode);
                    return result;
                }
                // The read values and the register numbers are parallel arrays: entry i of the
                // data belongs to register i.
                int[] resultDispData = readCommandInfoDone.GetCommand().GetReadData();
                int[] resultRegisterNo = readCommandInfoDone.GetCommand().GetRegistersNo();
                // Both flag arrays are sized by the register count and default to false, so a
                // register whose attribute has neither bit stays false in both.
                bool[] dispHideList = new bool[resultRegisterNo.Length];
                bool[] editList = new bool[resultRegisterNo.Length];
                for (int i = 0; i < resultRegisterNo.Length; i++)
                {
                    // DispData decodes one raw attribute word. Its edit bit and show bit are
                    // tested independently.
                    DispData dispData = new DispData(resultDispData[i]);
                    if (dispData.IsEdit())
                    {
                        editList[i] = true;
                    }
                    if (dispData.IsShow())
                    {
                        dispHideList[i] = true;
                        // Each visible register is converted from its register number to a
                        // parameter number before it is passed to the result.
                        result.SetTargetParameterNo(MemobusUtils.ConvertNewRegisterNo2ParamNo(resultRegisterNo[i]));
                    }
                }
                // The flag arrays are attached before the cancellation check, so a Cancel result
                // may still carry filled arrays.
                resultCode = Component.Memobus.Constants.Result.Success;
                result.SetIsEdit(editList);
                result.SetIsShow(dispHideList);
                // Cancellation is checked only once, after decoding. A request during the exchange
                // turns the result code into Cancel at this point.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // A cancellation requested through the general token overrides the Success code
                // set just above.
                resultCode = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "ReadTuningModeShowHide() TaskCancel");
            }
            catch (Exception e)
            {
                // Any other exception, including a data array shorter than the register array, is
                // reported as Failure.
                resultCode = Component.Memobus.Constants.Result.Failure;
				LogUtil.e(logTag, "ReadTuningModeShowHide() Exception" + e);
            }
            LogUtil.d(logTag, "ReadNewRegAddress end:" + resultCode);
            // Every path that reaches here passes on its final code to the result object.
            result.SetResult(resultCode);
            return result;
        }

        /// <summary>
        /// Follows the same pattern as ReadTuningModeShowHideAsync: the work runs on the thread
        /// pool under a fresh general token, which is discarded once the synchronous read returns.
        /// </summary>
        public async Task<ResultReadTargetParameterData> ReadTargetTuningParameterListSelectableValueAsync(string parameterNo)
        {
            LogUtil.d(logTag, "ReadTargetTuningParameterListSelectableValueAsync start");
            ResultReadTargetParameterData result = await Task.Run(async () =>
            {
                // Waits for any earlier general operation to discard its token before this read
                // starts.
                await CreateTaskCancelToken();
                ResultReadTargetParameterData result2 = ReadTargetTuningParameterListSelectableValue(parameterNo);
                // Releases the general token so that the next CreateTaskCancelToken caller can go
                // ahead.
                DiscardCancelToken();
                return result2;
            });
            LogUtil.d(logTag, "ReadTargetTuningParameterListSelectableValueAsync end:" + result.GetResult());
            return result;
        }
    }
}
