namespace DriveWizard.Component.Database
{
    using DriveWizard.Component.Xml.Data;
    using DriveWizard.Utils;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// DB Cloud to local State sheet data processing class
    /// </summary>
    public class DbCloud2LocalState : BaseDbCloud2LocalDocument
    {
        /// <summary>
        /// Tag is not read anywhere in this class; the log calls below pass the literal "DEBUG"
        /// instead.
        /// </summary>
        private static readonly string Tag = typeof(DbCloud2LocalState).Name;

        /// <summary>
        /// Database registration processing of XML data (state)
        /// </summary>
        /// <param name="data">State sheet data to parse</param>
        /// <param name="db">DbCloud2 object</param>
        /// <returns>Processing result (True: Success, False: Failure)</returns>
        public override bool XmlParserData2DbRegister(BaseDbCloud2LocalDocument db, StateXmlData data)
        {
            // Every failure in this method, including an exception from any step, is reported only
            // as false. Nothing is rolled back here, so rows written before the failure stay in
            // place.
            try
            {
                // Get sheet displayed at the bottom and sheet information
                GetMasterLocaleManagerInfo(data.header);

                // Acquisition of reference document version management table SRG
                SetReferenceVersionManagerSrgKey(DbConstantInfo.DocumentType.DocumentTypeState);

                // State XML Count extracted from data
                int count = db.GetDocumentReferenceState(data.header, DbConstantInfo.DocumentType.DocumentTypeState);

                // State XML Count extracted from version-specific expression XML
                int count_version = GetDocumentReferenceVersionState(data.header, DbConstantInfo.DocumentType.DocumentTypeState);

                // The trailing true makes the same count query run in its alternate mode. Its
                // result decides, together with count and count_version, whether this is a fresh
                // insert or a replacement.
                int count_old = db.GetDocumentReferenceState(data.header, DbConstantInfo.DocumentType.DocumentTypeState, true);

                // A count of -1 means the lookup itself failed. Stop before touching any table, so
                // existing state rows are never deleted on an unknown status.
                if (count == -1 || count_old == -1 || count_version == -1)
                {
                    return false;
                }

                // Error data?
                if (data.states == null || data.states.Count == 0)
                {
                    // An empty or missing state list is treated as bad data rather than as
                    // "nothing to register". This keeps an already stored sheet from being wiped
                    // and replaced by nothing.
                    return false;
                }

                // Error data?
                foreach (var state in data.states)
                {
                    // One unnamed state rejects the whole sheet. The check runs before any write,
                    // so a partly valid sheet never reaches the database.
                    if (DriveWizard.Component.Utils.SmartOperatorUtil.StringUtils.IsEmpty(state.name))
                    {
                        return false;
                    }
                }

                // Not registered in database
                if (count == 0 && count_old == 0 && count_version == 0)
                {
                    // This branch runs only when all three counts are zero, meaning no earlier
                    // copy exists in any form. It inserts without deleting first.
                    if (!this.DbBodyModel2Db(db, data))
                    {
                        return false;
                    }

                    LogUtil.e("DEBUG", "[XML]State XML new insert!");
                }
                // Update database
                else if (((count == 0 && 0 < count_old && count_version == 0) || (0 < count)))
                {
                    // Old state rows are deleted before the new ones are inserted, so the sheet is
                    // replaced rather than duplicated. Any other count combination skips both
                    // branches, yet the version row below is still updated.
                    if (!this.DeleteTroubleshootingInfo())
                    {
                        return false;
                    }

                    if (!this.DbBodyModel2Db(db, data))
                    {
                        return false;
                    }

                    LogUtil.e("DEBUG", "[XML]State XML version update!");
                }

                // If it is a new version, register a new one
                UpdateReferenceDocumentVersionManager(BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey, DbConstantInfo.DocumentType.DocumentTypeState, data.header.edition);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delete the registered state sheet information
        /// </summary>
        /// <returns>Processing result (True: Success, False: Failure)</returns>
        public bool DeleteTroubleshootingInfo()
        {
            if (!this.DeleteReferenceDocumentDetail(DbConstantInfo.DocumentType.DocumentTypeState))
            {
                return false;
            }

            if (!this.DeleteReferenceDocumentSubList(DbConstantInfo.DocumentType.DocumentTypeState))
            {
                return false;
            }

            if (!this.DeleteReferenceDocumentList(DbConstantInfo.DocumentType.DocumentTypeState))
            {
                return false;
            }

            if (!this.DeleteReferenceDocumentImage())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Database registration processing of XML data (state)
        /// </summary>
        /// <param name="db">DbCloud2 object</param>
        /// <param name="data">State sheet data to parse</param>
        /// <returns>Processing result (True: Success, False: Failure)</returns>
        private bool DbBodyModel2Db(BaseDbCloud2LocalDocument db, StateXmlData data)
        {
            // Insert order matters. Each list row sets mReferenceDocumentListManagerSrgKey, each
            // sub-list row reads it and then sets mReferenceDocumentSubListManagerSrgKey, and each
            // detail row reads that. Reordering these calls would attach children to the wrong
            // parent.
            try
            {
                // Inserting into the reference document management table
                UpdateReferenceDocumentManager(BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey, DbConstantInfo.DocumentType.DocumentTypeState, BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey, data.header.docregion);

                // Register all data
                foreach (var model in data.states)
                {
                    // Acquisition of multilingual management SRG
                    var listName = db.GetMasterLanguageManagerSrgKey();

                    // Multilingual registration
                    InsertMasterLanguageInfo(listName, BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey, BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey, model.name);

                    // Register status information
                    this.InsertReferenceDocumentListManagerState(listName);

                    // Register sub-list information
                    foreach (var cause in model.troubleSolutions)
                    {
                        // One sub-list row and one detail row are written for every cause. Each
                        // row carries the remedies of the whole trouble solution, so the same
                        // remedy text is stored once per cause.
                        foreach (var subListName in cause.causes)
                        {
                            // Acquisition of multilingual management SRG
                            var subListNameSrgKey = db.GetMasterLanguageManagerSrgKey();

                            // Multilingual registration
                            InsertMasterLanguageInfo(subListNameSrgKey, BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey, BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey, subListName);

                            // Register sub-list information
                            InsertReferenceDocumentSubListManager(subListNameSrgKey);

                            // Edit a string to be registered in correction information
                            var builderRemedies = new StringBuilder();
                            // A single remedy is stored bare. With several remedies, each one is
                            // followed by "<br>", and non-"jpn" editions also get a leading "・".
                            // For example, remedies A and B in an "eng" edition become
                            // "・A<br>・B<br>". No remedies at all gives an empty string.
                            for (var i = 0; i < cause.remedies.Count; i++)
                            {
                                if (cause.remedies.Count == 1)
                                {
                                    builderRemedies.Append(cause.remedies[i]);
                                }
                                else
                                {
                                    if ("jpn".Equals(data.header.edition))
                                    {
                                        builderRemedies.Append(cause.remedies[i]).Append("<br>");
                                    }
                                    else
                                    {
                                        builderRemedies.Append("・").Append(cause.remedies[i]).Append("<br>");
                                    }
                                }
                            }

                            // Acquisition of multilingual management SRG
                            var remedySrgKey = GetMasterLanguageManagerSrgKey();

                            // Multilingual registration
                            InsertMasterLanguageInfo(remedySrgKey, BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey, BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey, builderRemedies.ToString());

                            // Register correction information
                            InsertReferenceDocumentDetailManager(remedySrgKey, 0);
                        }
                    }
                }

                // Register image information
                this.InsertReferenceDocumentImageManager(data);
            }
            catch (Exception)
            {
                // Exceptions from the Insert* helpers end up here. Because these inserts run
                // outside any transaction, a failure leaves a partial sheet behind.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Register status information
        /// </summary>
        /// <param name="list_name_id">List management SRG of registration target cause</param>
        private void InsertReferenceDocumentListManagerState(int list_name_id)
        {
            // If the insert fails or throws, the exception is passed on to the caller, so no
            // later sub-list rows attach to the previous list.
            var value = new Dictionary<string, string>();

            // Reference version management SRG
            try
            {
                value.Add("reference_document_version_manager_id", GetReferenceVersionManagerSrgKey(DbConstantInfo.DocumentType.DocumentTypeState).ToString());

                // associated multilingual management SRG
                value.Add("list_name_id", list_name_id.ToString());

                var insertCnt = mDb.Insert("reference_document_list_manager", null, value);

                if (insertCnt == -1)
                {
                    throw new ArgumentException("save error");
                }

                // Acquisition of SRG of registered parameter information
                var builder = new StringBuilder();
                builder.Append("select max(_id) from reference_document_list_manager");
                // The new key is taken as max(_id) rather than the inserted row's id. This is
                // correct only while no other writer inserts into this table at the same time.
                BaseDbCloud2LocalDocument.mReferenceDocumentListManagerSrgKey = mDb.ExecuteScalar<int>(builder.ToString());
            }
            catch (Exception)
            {
                // Pass the error on to the caller
                throw;
            }
        }

        /// <summary>
        /// Register sub-list information
        /// </summary>
        /// <param name="sub_list_name_id">Sub-list SRG of registration target cause</param>
        private void InsertReferenceDocumentSubListManager(int sub_list_name_id)
        {
            var value = new Dictionary<string, string>();

            // Reference list management SRG
            value.Add("reference_document_list_manager_id", BaseDbCloud2LocalDocument.mReferenceDocumentListManagerSrgKey.ToString());

            // Related sub-list name SRG
            value.Add("sub_list_name_id", sub_list_name_id.ToString());

            // A failed insert throws out of this method, unlike the key lookup below, whose
            // failure is swallowed and leaves the previous sub-list key in place.
            var insertCnt = mDb.Insert("reference_document_sub_list_manager", null, value);

            if (insertCnt == -1)
            {
                throw new ArgumentException("save error");
            }

            // Acquisition of SRG of registered parameter information
            try
            {
                var builder = new StringBuilder();
                builder.Append("select max(_id) from reference_document_sub_list_manager");
                BaseDbCloud2LocalDocument.mReferenceDocumentSubListManagerSrgKey = mDb.ExecuteScalar<int>(builder.ToString());
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Register detailed information of terminal correction information
        /// </summary>
        /// <param name="confirmation_id">Confirmation Information ID</param>
        /// <param name="deal_id">Deal Information ID</param>
        private void InsertReferenceDocumentDetailManager(int confirmation_id, int deal_id)
        {
            var value = new Dictionary<string, string>();

            // Sub-list Registering Parameter Information SRG
            value.Add("reference_document_sub_list_manager_id", BaseDbCloud2LocalDocument.mReferenceDocumentSubListManagerSrgKey.ToString());

            // Confirmation Information ID
            value.Add("confirmation_id", confirmation_id.ToString());

            // Deal Information ID
            value.Add("deal_id", deal_id.ToString());

            var insertCnt = mDb.Insert("reference_document_detail_manager", null, value);

            if (insertCnt == -1)
            {
                throw new ArgumentException("save error");
            }
        }

        /// <summary>
        /// Register reference document image management table
        /// </summary>
        /// <param name="data">XML registration reference sheet</param>
        private void InsertReferenceDocumentImageManager(StateXmlData data)
        {
            // Register reference document image management table 
            for (var i = 0; i < data.imageList.fileList.Count; i++)
            {
                // One row is written per image file name, all tied to the current version key. An
                // empty fileList writes nothing; a null imageList or fileList throws.
                var value = new Dictionary<string, string>();

                // file name
                value.Add("file_name", data.imageList.fileList[i]);

                // Reference Version Management SRG
                value.Add("reference_document_version_manager_id", BaseDbCloud2LocalDocument.mReferenceDocumentVersionManagerSrgKey.ToString());

                var insertCnt = mDb.Insert("reference_document_image_manager", null, value);

                if (insertCnt == -1)
                {
                    throw new ArgumentException("save error");
                }
            }
        }
    }
}
