/*
 * Builds a backup XML document from a BackupParameterData and saves it into a backup subfolder of
 * the given directory, returning the saved file's full path. CreateBackupXml writes a UTF-8
 * declaration, then a backuplist root that holds a fixed 1.0 version header. A backup_info element
 * follows, with the device fields of the backup item, one parameter_info per parameter and monitor
 * entry, and the two raw backup payloads. Elements appear in the file in the order they are
 * appended.
 */
using System.IO;
using System.Xml;
using DriveWizard.Component.Database;
using DriveWizard.DependencyServices;
using DriveWizard.Model.Parameter;
using DriveWizard.UI.Fragment.ParameterManager;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.XmlUtil))]
namespace DriveWizard.Droid.Utils
{
    class XmlUtil : IXml
    {

        /// <summary>
        /// dirPath is the parent folder: the file is written to dirPath/backup/fileName, and a file
        /// of that name already there is replaced.
        /// </summary>
        public string CreateBackupXml(BackupParameterData backupData, string dirPath, string fileName)
        {

            BackupParameterItem detailItem = backupData.BackupItemDtail;

            XmlDocument documentXml = new XmlDocument();

            // xml宣言
            XmlDeclaration xmldecl = documentXml.CreateXmlDeclaration("1.0", "UTF-8", "yes");

            // The declaration is appended first so it comes before the root element in the saved
            // file.
            documentXml.AppendChild(xmldecl);

            //root
            XmlElement backuplistElement = documentXml.CreateElement("backuplist");
            documentXml.AppendChild(backuplistElement);

                //header
                XmlElement headerElement = documentXml.CreateElement("header");
                backuplistElement.AppendChild(headerElement);

                    //version
                    XmlElement versionElement = documentXml.CreateElement("version");
                    headerElement.AppendChild(versionElement);

                        //major
                        XmlElement majorElement = documentXml.CreateElement("major");
                        // The header version is always major 1, minor 0, whatever the backup data
                        // holds.
                        majorElement.InnerText = "1";
                        versionElement.AppendChild(majorElement);
                        //minor
                        XmlElement minorElement = documentXml.CreateElement("minor");
                        minorElement.InnerText = "0";
                        versionElement.AppendChild(minorElement);

                //backup_info
                XmlElement backup_infoElement = documentXml.CreateElement("backup_info");
                backuplistElement.AppendChild(backup_infoElement);

                    //i18n:begin
                    //app_backuplist_id
                    XmlElement appBackupListIdElement = documentXml.CreateElement("app_backuplist_id");
                    // Each backup_info child copies one string field of the detail item; some
                    // element names differ from the fields, e.g. product_series comes from
                    // product_name and soft_version from software_version.
                    appBackupListIdElement.InnerText = detailItem.appbackup_id;
                    backup_infoElement.AppendChild(appBackupListIdElement);
                    //cloud_backuplist_id
                    XmlElement cloudBackupListIdElement = documentXml.CreateElement("cloud_backuplist_id");
                    cloudBackupListIdElement.InnerText = detailItem.cloudbackup_id;
                    backup_infoElement.AppendChild(cloudBackupListIdElement);
                    //update_date
                    XmlElement updateTimeElement = documentXml.CreateElement("update_date");
                    updateTimeElement.InnerText = detailItem.update_date;
                    backup_infoElement.AppendChild(updateTimeElement);
                    // product_series
                    XmlElement productNameElement = documentXml.CreateElement("product_series");
                    productNameElement.InnerText = detailItem.product_name;
                    backup_infoElement.AppendChild(productNameElement);
                    // product_id
                    XmlElement productIdentifyElement = documentXml.CreateElement("product_id");
                    productIdentifyElement.InnerText = detailItem.product_identify;
                    backup_infoElement.AppendChild(productIdentifyElement);
                    // serial_no
                    XmlElement serialNoElement = documentXml.CreateElement("serial_no");
                    serialNoElement.InnerText = detailItem.serial_no;
                    backup_infoElement.AppendChild(serialNoElement);
                    //product_type
                    XmlElement productTypeElement = documentXml.CreateElement("product_type");
                    productTypeElement.InnerText = detailItem.product_type;
                    backup_infoElement.AppendChild(productTypeElement);
                    // product_nickname
                    XmlElement nickNameElement = documentXml.CreateElement("product_nickname");
                    nickNameElement.InnerText = detailItem.product_nickname;
                    backup_infoElement.AppendChild(nickNameElement);
                    // control_mode
                    XmlElement controlModeElement = documentXml.CreateElement("control_mode");
                    controlModeElement.InnerText = detailItem.control_mode;
                    backup_infoElement.AppendChild(controlModeElement);
                    // capacity
                    XmlElement capacityElement = documentXml.CreateElement("capacity");
                    capacityElement.InnerText = detailItem.capacity;
                    backup_infoElement.AppendChild(capacityElement);
                    // inisialize_mode
                    XmlElement inisializeElement = documentXml.CreateElement("initialize_mode");
                    inisializeElement.InnerText = detailItem.initialize_mode;
                    backup_infoElement.AppendChild(inisializeElement);
                    // soft_version
                    XmlElement softVersionElement = documentXml.CreateElement("soft_version");
                    softVersionElement.InnerText = detailItem.software_version;
                    backup_infoElement.AppendChild(softVersionElement);
                    // comment
                    XmlElement commentElement = documentXml.CreateElement("comment");
                    commentElement.InnerText = detailItem.comment;
                    backup_infoElement.AppendChild(commentElement);
                    //i18n:end

                //detail_info
                XmlElement detailInfoElement = documentXml.CreateElement("detail_info");
                // detail_info is appended to backup_info, not to the root, so it sits after
                // comment and before backup_param.
                backup_infoElement.AppendChild(detailInfoElement);

                    //parameter_info
                var paraList = new System.Collections.Generic.List<DbBackupParameterInfoModel.Item>();
                // Parameters come first, then monitors; AddRange throws ArgumentNullException if
                // either list is null.
                paraList.AddRange(detailItem.backupParameterList);
                paraList.AddRange(detailItem.backupMonitorList);

                foreach (DbBackupParameterInfoModel.Item item in paraList)
                {
                    // One parameter_info per item, with the children param_no, param_name,
                    // param_value, param_unit and kind in that order.
                    XmlElement parameterInfoElement = documentXml.CreateElement("parameter_info");
                        detailInfoElement.AppendChild(parameterInfoElement);
                        
                        //param_no
                        XmlElement paramNoElement = documentXml.CreateElement("param_no");
                        paramNoElement.InnerText = item.parameterNo;
                        parameterInfoElement.AppendChild(paramNoElement);

                        // param_name
                        XmlElement paramNameElement = documentXml.CreateElement("param_name");
                        paramNameElement.InnerText = item.parameterName;
                        parameterInfoElement.AppendChild(paramNameElement);
                        
                        //param_value
                        XmlElement paramValueElement = documentXml.CreateElement("param_value");
                        paramValueElement.InnerText = item.parameterValue;
                        parameterInfoElement.AppendChild(paramValueElement);
                        //param_unit
                        //i18n:begin
                        XmlElement paramUnitElement = documentXml.CreateElement("param_unit");
                        paramUnitElement.InnerText = item.unitsName;
                        parameterInfoElement.AppendChild(paramUnitElement);
                        //i18n:end

                        //kind
                        XmlElement kindElement = documentXml.CreateElement("kind");
                        // kind holds the ToString text of parameterType.
                        kindElement.InnerText = item.parameterType.ToString();
                        parameterInfoElement.AppendChild(kindElement);
                    }
                    //backup_param
                    XmlElement backupParamElement = documentXml.CreateElement("backup_param");
                // backup_param is a sibling of detail_info inside backup_info and carries
                // backupData as its text.
                backupParamElement.InnerText = detailItem.backupData;
                backup_infoElement.AppendChild(backupParamElement);

                //backUp_ez_param
                XmlElement backUpEzParamElement = documentXml.CreateElement("backup_ez_param");
                // backup_ez_param follows as the last child of backup_info and carries
                // dwezBackupData.
                backUpEzParamElement.InnerText = detailItem.dwezBackupData;
                backup_infoElement.AppendChild(backUpEzParamElement);

                // バックアップファイルのディレクトリを設定
                string backupDir;
                // For example, dirPath "files" and fileName "a.xml" give the folder "files/backup"
                // and the file "files/backup/a.xml".
                backupDir = Path.Combine(dirPath, "backup");

                //ディレクトリが存在しない場合は、作成
                if(!Directory.Exists(backupDir))
                {
                    // CreateDirectory also creates any missing parent folders; the Exists check
                    // skips the call when the folder is already there.
                    Directory.CreateDirectory(backupDir);
                }

                //バックアップファイルのフルパスを生成
                string backupFilePath;
                backupFilePath = Path.Combine(backupDir, fileName);

                // Save writes the encoding named in the declaration and replaces any existing file
                // at this path.
                documentXml.Save(backupFilePath);

                // Callers get the full path, not just the file name.
                return backupFilePath;
            }
    }
            
}
