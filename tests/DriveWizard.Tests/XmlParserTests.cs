/*
 * Feeds small inline XML strings to each XmlParser entry point and checks fields of the returned
 * objects, first for the model list and then for the alarm, state, parameter and monitor
 * documents. The four document tests all prepend the same Header fragment, so their header checks
 * expect the values written there. Values are compared as strings throughout, including version
 * numbers, addresses and flags.
 */
using DriveWizard.Component.Xml;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// XmlParser turns the model list and each document kind into the values the database layer stores.
    /// Kept out of the build (DriveWizard.Tests.csproj) until XmlParser compiles in 001.
    /// </summary>
    public class XmlParserTests
    {
        /// <summary>
        /// Shared header fragment whose ptype "5S70", docno "D1", edition "eng" and version 1.2 are
        /// the values the document tests expect back in each result's header.
        /// </summary>
        private const string Header =
            "<header><ptype>5S70</ptype><model>M1</model><docno>D1</docno><docregion>common</docregion>"
            + "<edition>eng</edition><version><major>1</major><minor>2</minor></version></header>";

        [Fact]
        public void ModelListGivesVersionRegionModelAndDocumentLists()
        {
            // One item with one summary, plus a contents element whose base URL is an attribute,
            // and whose list entries carry edition, major and minor as attributes and the file
            // path as element text.
            var data = XmlParser.ModelListParse(
                "<modelList><version>3</version><userregion>-</userregion><documentListURL>http://h/docs.html</documentListURL>"
                + "<item model=\"M1\"><summary lang=\"eng\"><series>S</series><name>N</name><ptype>5S70</ptype><desc>D</desc></summary>"
                + "<contents base=\"http://h/base/\"><param><list edition=\"eng\" major=\"1\" minor=\"2\">p.xml</list></param>"
                + "<alarm><list edition=\"eng\" major=\"1\" minor=\"0\">a.xml</list></alarm></contents></item></modelList>");

            Assert.Equal("3", data.version);
            Assert.Equal("-", data.userregion);
            var item = data.items[0];
            Assert.Equal("M1", item.model);
            // The expected default_locale "eng" is the same value as the lang attribute on the
            // item's only summary.
            Assert.Equal("eng", item.default_locale);
            Assert.Equal("5S70", item.summaries[0].pType);
            Assert.Equal("D", item.summaries[0].desc);
            Assert.Equal("http://h/base/", item.contents.@base);
            // A list entry's text becomes path, and its three attributes become edition, major and
            // minor, compared together as one tuple.
            Assert.Equal(("p.xml", "eng", "1", "2"), (item.contents.param.list[0].path, item.contents.param.list[0].edition, item.contents.param.list[0].major, item.contents.param.list[0].minor));
            Assert.Equal("a.xml", item.contents.alarm.list[0].path);
        }

        [Fact]
        public void AlarmListGivesHeaderAlarmsAndImagesUnderTheBaseUrl()
        {
            var data = XmlParser.AlarmParse("<alarmlist>" + Header
                + "<category><name>Faults</name><type>fault</type><alarm><msgph>oC</msgph><code>07</code><name>Overcurrent</name><note>N</note>"
                + "<troubleSolution><causes>C1</causes><remedy><step>R1</step><step>R2</step></remedy></troubleSolution></alarm></category>"
                + "<img_list><path>img/</path><file_list><file>x.png</file></file_list></img_list></alarmlist>", "http://h/");

            Assert.Equal(("5S70", "eng", "1", "2"), (data.header.pType, data.header.edition, data.header.version.major, data.header.version.minor));
            Assert.Equal("fault", data.categories[0].type);
            var alarm = data.categories[0].alarms[0];
            Assert.Equal(("07", "oC", "Overcurrent", "N"), (alarm.code, alarm.msgph, alarm.name, alarm.note));
            // The causes text and each remedy step are flattened into string lists, with the steps
            // kept in document order.
            Assert.Equal(new[] { "C1" }, alarm.troubleSolutions[0].causes);
            Assert.Equal(new[] { "R1", "R2" }, alarm.troubleSolutions[0].remedies);
            Assert.Equal("http://h/img/", data.imageList.path);
            Assert.Equal(new[] { "x.png" }, data.imageList.fileList);
        }

        [Fact]
        public void StateListGivesStatesWithCausesAndRemedies()
        {
            // Unlike AlarmParse, StateParse takes no base URL.
            var data = XmlParser.StateParse("<statelist>" + Header
                + "<state><name>Stops</name><troubleSolution><causes>C1</causes><remedy><step>R1</step></remedy></troubleSolution></state></statelist>");

            Assert.Equal("D1", data.header.docno);
            Assert.Equal("Stops", data.states[0].name);
            Assert.Equal(new[] { "C1" }, data.states[0].troubleSolutions[0].causes);
            Assert.Equal(new[] { "R1" }, data.states[0].troubleSolutions[0].remedies);
        }

        [Fact]
        public void ParamListGivesCategoriesParametersAndSettings()
        {
            // control_mode, run and expert appear as empty elements that carry their setting in a
            // value attribute.
            var data = XmlParser.ParamParse("<paramlist>" + Header
                + "<category><number>A</number><name>Init</name><subcategory><number>A1</number><name>Init1</name><param><basic_info>"
                + "<number>A1-02</number><name>Control</name><desc>Sets</desc><control_mode><vf value=\"1\"/><olv value=\"0\"/></control_mode>"
                + "<default>2</default><range>0 to 8</range><addr>0102</addr><run value=\"0\"/><expert value=\"1\"/></basic_info>"
                + "<setting_info><setting><value>0</value><desc>V/f</desc></setting><setting><value>2</value><desc>OLV</desc></setting></setting_info>"
                + "</param></subcategory></category></paramlist>");

            var category = data.categories[0];
            Assert.Equal(("A", "Init", "A1", "Init1"), (category.number, category.name, category.subCategories[0].number, category.subCategories[0].name));
            var info = category.subCategories[0].param[0].basicInfo;
            // The default element lands in defaultValue, and the address stays the string "0102",
            // so its leading zero is kept.
            Assert.Equal(("A1-02", "Control", "0102", "2", "0 to 8"), (info.number, info.name, info.addr, info.defaultValue, info.range));
            Assert.Equal(("0", "1", "1", "0"), (info.run, info.expert, info.controlMode.vfValue, info.controlMode.olvValue));
            var settings = category.subCategories[0].param[0].settingInfo;
            // Two setting elements give two entries in document order, so index 1 is the second
            // one, value "2".
            Assert.Equal(2, settings.Count);
            Assert.Equal(("2", "OLV"), (settings[1].value, settings[1].desc));
        }

        [Fact]
        public void MonitorListGivesMonitorsAndBits()
        {
            // monitor_info mirrors a parameter's basic_info and adds aol and unit, while bit_info
            // lists value and description pairs.
            var data = XmlParser.MonitorParse("<monitorlist>" + Header
                + "<category><number>U</number><name>Monitors</name><subcategory><number>U1</number><name>Status</name><monitor><monitor_info>"
                + "<number>U1-01</number><name>Freq</name><desc>Shows</desc><control_mode><vf value=\"1\"/></control_mode><aol>10 V</aol>"
                + "<unit>Hz</unit><addr>0840</addr><expert value=\"0\"/></monitor_info><bit_info><bit><value>0</value><desc>Run</desc></bit></bit_info>"
                + "</monitor></subcategory></category></monitorlist>");

            var monitor = data.categories[0].subCategories[0].monitors[0];
            // expert comes from the value attribute of the empty expert element, here "0".
            Assert.Equal(("U1-01", "Freq", "Hz", "0840", "10 V", "0"), (monitor.monitorInfo.number, monitor.monitorInfo.name, monitor.monitorInfo.unit, monitor.monitorInfo.addr, monitor.monitorInfo.aol, monitor.monitorInfo.expert));
            Assert.Equal(("0", "Run"), (monitor.bitInfo[0].value, monitor.bitInfo[0].desc));
        }
    }
}
