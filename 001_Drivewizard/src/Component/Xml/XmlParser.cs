/*
 * Converts XML for model lists, alarm, state, parameter and monitor documents, setup descriptions
 * and backup files into the matching data objects, and passes parsed data on to database
 * registration objects. Each parser wraps its input in a stream, or opens a file path, and walks
 * it forward once with an XmlReader. It descends one element level at a time through ReadSubtree
 * readers, creating each child object with its parent passed in and appending it to the parent's
 * list once its subtree has been read. The Register methods take parsed objects, hand them to a
 * registration call and throw when that call reports false. Failures are handled differently per
 * parser: rethrown, wrapped in a tagged exception, turned into null, or only logged.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml;
using DriveWizard.Extension;
using DriveWizard.Utils;
using DriveWizard.Component.Database;
using DriveWizard.Component.Xml.Data;
using DriveWizard.Component.Memobus.Utils;
namespace DriveWizard.Component.Xml
{
    /// <summary>
    /// Xml Parser.
    /// </summary>
    public static class XmlParser
    {
        /// <summary>
        /// Tag for log lines, taken from the type so it reads "XmlParser". ModelListParse,
        /// BackupDwbkpParse and SetupXmlParse log under it; the Register methods use their own tags
        /// instead.
        /// </summary>
        private static readonly string logTag = typeof(XmlParser).Name;


        /// <summary>
        /// string to Stream
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns>Stream</returns>
        public static Stream ToStream(this string xmlString)
        {
            //Convert the xml list stored as a string into a stream load.
            var stream = new MemoryStream();
            // The writer encodes with StreamWriter's default UTF-8, so the bytes XmlReader sees
            // are UTF-8. It is not disposed because disposing a StreamWriter also closes the
            // stream underneath, and the caller still has to read that stream. Being an extension
            // method, ToStream can also be called as text.ToStream(); the parsers here call it in
            // the static form.
            var writer = new StreamWriter(stream);
            writer.Write(xmlString);
            // StreamWriter buffers what it is given; without this Flush the MemoryStream could
            // still be empty or cut short when the reader starts on it.
            writer.Flush();
            // Writing left the position at the end of the data, so the stream is rewound for the
            // reader. Example: writing "<a/>" leaves Position at 4, and a reader starting there
            // would find no root element at all.
            stream.Position = 0;
            return stream;
        }
        /// <summary>
        /// Dbへの登録
        /// </summary>
        /// <param name="registerData">Dbへの登録情報</param>
        /// <param name="data">登録情報のModelListXml</param>
        /// <returns></returns>
        public static bool ModelListRegister(ref DbCloud2LocalModelList registerData, ModelListXmlData data)
        {
            // The start and done lines bracket the flush; a start line with no matching done line
            // marks a flush that threw or returned false.
            LogUtil.d($"{nameof(XmlParser)}::{nameof(ModelListParse)}", "dbCloud2LocalModelList.Flush ---- start ----");
            // Flush receives the whole parsed model list in one call; what is written, and where,
            // is decided inside DbCloud2LocalModelList.
            var ret = registerData.Flush(data);
            // A false result becomes an exception, so any value this method returns is true, and
            // callers detect failure through the exception alone.
            if (!ret)
            {
                throw new Exception("modelList flush fault!");
            }
            LogUtil.d($"{nameof(XmlParser)}::{nameof(ModelListParse)}", "dbCloud2LocalModelList.Flush ---- done ----");

            return ret;
        }
        /// <summary>
        /// Dbへの登録(Description Update)
        /// </summary>
        /// <param name="registerData">Dbへの登録情報</param>
        /// <param name="inverterManagerSrgKey">InverterManagerSrgKey</param>
        /// <param name="lang">言語</param>
        /// <returns></returns>
        public static bool ModelListInverterDescriptionUpdate(ref BaseDbCloud2LocalDocument registerData, int inverterManagerSrgKey, string lang)
        {
            LogUtil.d("DEBUG", $"{nameof(ModelListInverterDescriptionUpdate)} ---- start ----");
            // The document object is both the target and the first argument of its own update
            // call, keyed by the InverterManagerSrgKey value and the language code given here. As
            // in the other registration helpers, false becomes an exception, so only true is ever
            // returned.
            var ret = registerData.XmlParserModelListInverterDescriptionUpdate(registerData, inverterManagerSrgKey, lang);
            if (!ret)
            {
                throw new Exception("state flush fault!");
            }
            LogUtil.d("DEBUG", $"{nameof(ModelListInverterDescriptionUpdate)} ---- done ----");
            return ret;
        }
        /// <summary>
        /// Dbへの登録
        /// </summary>
        /// <param name="registerData">Dbへの登録情報</param>
        /// <param name="data">登録情報のAlarmGwXml</param>
        /// <returns></returns>

        public static bool AlarmRegister(ref BaseDbCloud2LocalDocument registerData, AlarmXmlData data)
        {
            LogUtil.d("DEBUG", $"{nameof(AlarmRegister)} ---- start ----");
            // AlarmRegister, StateRegister, ParamRegister and MonitorRegister share one shape: a
            // single XmlParserData2DbRegister call on the document object, passing the object
            // itself and the parsed data, an exception when the call reports false, and true
            // otherwise. Only the type of the parsed data differs between them.
            var ret = registerData.XmlParserData2DbRegister(registerData, data);
            if (!ret)
            {
                throw new Exception("state flush fault!");
            }
            LogUtil.d("DEBUG", $"{nameof(AlarmRegister)} ---- done ----");
            return ret;
        }
        /// <summary>
        /// Dbへの登録
        /// </summary>
        /// <param name="registerData">Dbへの登録情報</param>
        /// <param name="data">登録情報のStateXml</param>
        /// <returns></returns>

        public static bool StateRegister(ref BaseDbCloud2LocalDocument registerData, StateXmlData data)
        {
            LogUtil.d("DEBUG", $"{nameof(StateRegister)} ---- start ----");
            // Registers a parsed StateXmlData. The exception message names StateRegister, so this
            // failure can be told apart from the other document kinds by its message.
            var ret = registerData.XmlParserData2DbRegister(registerData, data);
            if (!ret)
            {
                throw new Exception("StateRegister flush fault!");
            }
            LogUtil.d("DEBUG", $"{nameof(StateRegister)} ---- done ----");
            return ret;
        }
       
        /// <summary>
        /// Dbへの登録
        /// </summary>
        /// <param name="registerData">Dbへの登録情報</param>
        /// <param name="data">登録情報のParamGwXml</param>
        /// <returns></returns>

        public static bool ParamRegister(ref BaseDbCloud2LocalDocument registerData, ParamXmlData data)
        {
            LogUtil.d("DEBUG", $"{nameof(ParamRegister)} ---- start ----");
            // Registers a parsed ParamXmlData; a false result surfaces as an exception whose
            // message names ParamRegister, and past that check ret can only be true.
            var ret = registerData.XmlParserData2DbRegister(registerData, data);
            if (!ret)
            {
                throw new Exception("ParamRegister flush fault!");
            }
            LogUtil.d("DEBUG", $"{nameof(ParamRegister)} ---- done ----");
            return ret;
        }
        /// <summary>
        /// Dbへの登録
        /// </summary>
        /// <param name="registerData">Dbへの登録情報</param>
        /// <param name="data">登録情報のMonitorXml</param>
        /// <returns></returns>

        public static bool MonitorRegister(ref BaseDbCloud2LocalDocument registerData, MonitorXmlData data)
        {
            LogUtil.d("DEBUG", $"{nameof(MonitorRegister)} ---- start ----");
            // Registers a parsed MonitorXmlData in the same way; once the exception check has
            // passed, the returned value is true.
            var ret = registerData.XmlParserData2DbRegister(registerData, data);
            if (!ret)
            {
                throw new Exception("MonitorRegister flush fault!");
            }
            LogUtil.d("DEBUG", $"{nameof(MonitorRegister)} ---- done ----");
            return ret;
        }
        /// <summary>
        /// model_list_*.xml Pares.
        /// </summary>
        /// <param name="xmlString"></param>
        public static ModelListXmlData ModelListParse(string xmlString)
        {
            //Convert the xml list stored as a string into a stream load.
            var stream = ToStream(xmlString);
            //Create a ModelList entity and prepare to store Xml information in it.
            var modelListXmlData = new ModelListXmlData();
            //Xml.
            try
            {
                //Xml Pares Element Array
                var items = modelListXmlData.items;
                // Positions of the last item, summary and list entry added, starting at -1 for
                // "none yet". Each one is incremented just before its matching Add, so the first
                // entry lands at index 0 and items[indexItems] or summaries[indexSummaries] name
                // the entry whose children are being read.
                int indexItems = -1;
                int indexSummaries = -1;
                int indexData = -1;
                //XmlReader to Load Xml Information.
                var reader = XmlReader.Create(stream); //Load the Parsed stream data into the Xml Reader.
                // One forward pass over the whole document. The elements handled in this loop are
                // matched by name wherever the outer reader meets them, while anything a
                // ReadSubtree loop below has already consumed is never seen again here.
                while (reader.Read())
                {
                    //Reject if Element does not exist.
                    if (reader.IsEmptyElement) continue;

                    // The root element needs no action of its own; its children are reached by
                    // later passes of this same loop.
                    if (reader.IsStartElement("modelList"))
                    {
                    }
                    //Store the model data of region 
                    else if (reader.IsStartElement("version"))
                    {
                        // Read moves from the start tag to its text child, whose Value is the
                        // content. For <version></version>, which does not count as an empty
                        // element, Read lands on the end tag instead and version becomes an empty
                        // string.
                        reader.Read();
                        modelListXmlData.version = reader.Value;
                    }
                    else if (reader.IsStartElement("userregion"))
                    {
                        reader.Read();
                        // userregion is read the same way as version and stored as raw text,
                        // without the ParseXmlText step other parsers apply.
                        modelListXmlData.userregion = reader.Value;
                    }
                    else if (reader.IsStartElement("category"))
                    {
                        // The category subtree is read to its end and nothing from it is stored.
                        // Reading it through moves the outer reader past the category, so its
                        // inner name elements cannot be matched by the outer branches.
                        var categorey = reader.ReadSubtree();
                        while (categorey.Read())
                        {
                            if (categorey.IsStartElement("name"))
                            {
                                categorey.Read();
                            }
                        }
                    }
                    else if (reader.IsStartElement("documentListURL"))
                    {
                        // Same text-child read as version; the document list URL is stored as it
                        // appears in the XML.
                        reader.Read();
                        //Store the URL of the document list.
                        modelListXmlData.documentListURL = reader.Value;
                    }
                    else if (reader.IsStartElement("item"))
                    {
                        // An item must carry attributes; an item without any stops parsing with an
                        // exception, which the catch below logs and rethrows. An item that has
                        // attributes but no model one gets a null model, since GetAttribute
                        // returns null for a missing attribute.
                        if (reader.HasAttributes)
                        {
                            indexItems++;
                            // The new Item receives its parent ModelListXmlData and is added
                            // before its children are read, so the code below fills it in place
                            // through items[indexItems].
                            items.Add(new ModelListXmlData.Item(modelListXmlData));
                            items[indexItems].model = reader.GetAttribute("model");
                            //Initialize the array index.
                            indexSummaries = -1;
                            indexData = -1;
                        }
                        else
                        {
                            throw new Exception("XmlParser::ModelListParser");
                        }
                        // The subtree starts at the item element itself and then walks all of its
                        // descendants; summary and contents children are handled, anything else is
                        // passed over.
                        for (var model = reader.ReadSubtree(); model.Read();)
                        {
                            //Summary
                            if (model.IsStartElement("summary"))
                            {
                                // Only a summary with attributes adds a new Summary. One without
                                // them adds nothing, so its series, name, ptype and desc are then
                                // written to the previous summary of this item, or fail with an
                                // index error when the item has no summary yet.
                                if (model.HasAttributes)
                                {
                                    //Get the language category of the Attribute Tag.
                                    var lang = model.GetAttribute("lang");
                                    // The index is advanced before the Add so that it names the
                                    // entry about to be created.
                                    indexSummaries++;
                                    items[indexItems].summaries.Add(new ModelListXmlData.Item.Summary(items[indexItems]));
                                    items[indexItems].summaries[indexSummaries].lang = lang;
                                    //default lang
                                    if (indexSummaries == 0 || lang.Equals("eng"))
                                    {
                                        // default_locale is set by the first summary and
                                        // overwritten by any summary whose lang is "eng", and by
                                        // nothing else. Example: summaries jpn, eng, chs give
                                        // "eng"; summaries jpn, chs give "jpn"; a lone chs gives
                                        // "chs".
                                        items[indexItems].default_locale = lang;
                                    }
                                }
                                // Reading the summary's own subtree keeps its series, name, ptype
                                // and desc children from being matched by the item loop, and ends
                                // once the summary closes.
                                for (var summary = model.ReadSubtree(); summary.Read();)
                                {
                                    if (summary.IsStartElement("series"))
                                    {
                                        // The four summary fields are stored as raw text; a
                                        // summary that omits one leaves that field as the Summary
                                        // was constructed, and a repeated child keeps its last
                                        // value.
                                        summary.Read();
                                        //Store the type of the product.
                                        items[indexItems].summaries[indexSummaries].series = summary.Value;
                                    }
                                    else if (summary.IsStartElement("name"))
                                    {
                                        summary.Read();
                                        //Store the Product name of the product.
                                        items[indexItems].summaries[indexSummaries].name = summary.Value;
                                    }
                                    else if (summary.IsStartElement("ptype"))
                                    {
                                        summary.Read();
                                        //Store the Product type of the product.
                                        items[indexItems].summaries[indexSummaries].pType = summary.Value;
                                    }
                                    else if (summary.IsStartElement("desc"))
                                    {
                                        summary.Read();
                                        //Store the Description of the product.
                                        items[indexItems].summaries[indexSummaries].desc = summary.Value;
                                    }
                                }
                            }
                            else if (model.IsStartElement("contents"))
                            {
                                // List positions restart with each contents element.
                                indexData = -1;
                                if (model.HasAttributes)
                                {
                                    // Without attributes the base value stays as the Contents
                                    // object had it on construction; with attributes but no base,
                                    // it becomes null.
                                    items[indexItems].contents.@base = model.GetAttribute("base");
                                }
                                for (var contents = model.ReadSubtree(); contents.Read();)
                                {
                                    // Name is checked on each node this subtree yields. The five
                                    // document kinds below open their own subtree readers, which
                                    // carry the reader past their list entries so those entries
                                    // are not checked here.
                                    var name = contents.Name;
                                    // html is accepted as a wrapper here, yet inside it only a
                                    // help element produces entries; the param, alarm, monitor and
                                    // state wrappers are matched again by their own names on the
                                    // first read of their subtree.
                                    if (name.Equals("param") ||
                                             name.Equals("alarm") ||
                                             name.Equals("monitor") ||
                                             name.Equals("state") ||
                                             name.Equals("html"))
                                    {
                                        // The first Read of this subtree lands on the wrapper
                                        // element itself, which is why the IsStartElement tests
                                        // below can match the very element just found by Name.
                                        var param = contents.ReadSubtree();
                                        while (param.Read())
                                        {
                                            //param and help and alarm and monitor and state
                                            if (param.IsStartElement("param"))
                                            {
                                                // indexData is reset for every wrapper, so it counts
                                                // entries from this wrapper's first list element
                                                // onward.
                                                indexData = -1;
                                                var paramlist = param.ReadSubtree();
                                                while (paramlist.Read())
                                                {
                                                    if (paramlist.IsStartElement("list"))
                                                    {
                                                        // Each list element becomes one Data entry linked to
                                                        // the item's Contents and appended to contents.param
                                                        // before its fields are set through the index.
                                                        indexData++;
                                                        items[indexItems].contents.param.list.Add(new ModelListXmlData.Item.Contents.Data(items[indexItems].contents));
                                                        var data = items[indexItems].contents.param.list[indexData];
                                                        data.edition = paramlist.GetAttribute("edition");
                                                        data.major = paramlist.GetAttribute("major");
                                                        data.minor = paramlist.GetAttribute("minor");
                                                        // edition, major and minor are attributes, so they
                                                        // are taken while the reader still sits on the start
                                                        // tag; this Read then moves to the text child, whose
                                                        // value is the path. Example: <list edition="1"
                                                        // major="2" minor="0">p.xml</list> gives edition
                                                        // "1", major "2", minor "0" and path "p.xml".
                                                        paramlist.Read();
                                                        data.path = paramlist.Value;
                                                    }
                                                }
                                            }
                                            else if (param.IsStartElement("alarm"))
                                            {
                                                // Alarm lists follow the same rules as param lists
                                                // and are stored in contents.alarm; indexData
                                                // restarts so it counts from this block's first
                                                // entry.
                                                indexData = -1;
                                                var alarmlist = param.ReadSubtree();
                                                while (alarmlist.Read())
                                                {
                                                    if (alarmlist.IsStartElement("list"))
                                                    {
                                                        indexData++;
                                                        items[indexItems].contents.alarm.list.Add(new ModelListXmlData.Item.Contents.Data(items[indexItems].contents));
                                                        var data = items[indexItems].contents.alarm.list[indexData];
                                                        data.edition = alarmlist.GetAttribute("edition");
                                                        data.major = alarmlist.GetAttribute("major");
                                                        data.minor = alarmlist.GetAttribute("minor");
                                                        alarmlist.Read();
                                                        data.path = alarmlist.Value;
                                                    }
                                                }

                                            }
                                            else if (param.IsStartElement("monitor"))
                                            {
                                                // Monitor lists use the same attribute-then-text
                                                // handling and are stored in contents.monitor.
                                                indexData = -1;
                                                var monitorlist = param.ReadSubtree();
                                                while (monitorlist.Read())
                                                {
                                                    if (monitorlist.IsStartElement("list"))
                                                    {
                                                        indexData++;
                                                        items[indexItems].contents.monitor.list.Add(new ModelListXmlData.Item.Contents.Data(items[indexItems].contents));
                                                        var data = items[indexItems].contents.monitor.list[indexData];
                                                        data.edition = monitorlist.GetAttribute("edition");
                                                        data.major = monitorlist.GetAttribute("major");
                                                        data.minor = monitorlist.GetAttribute("minor");
                                                        monitorlist.Read();
                                                        data.path = monitorlist.Value;
                                                    }
                                                }

                                            }
                                            else if (param.IsStartElement("state"))
                                            {
                                                // State lists use the same attribute-then-text
                                                // handling and are stored in contents.state.
                                                indexData = -1;
                                                var stateList = param.ReadSubtree();
                                                while (stateList.Read())
                                                {
                                                    if (stateList.IsStartElement("list"))
                                                    {
                                                        indexData++;
                                                        items[indexItems].contents.state.list.Add(new ModelListXmlData.Item.Contents.Data(items[indexItems].contents));
                                                        var data = items[indexItems].contents.state.list[indexData];
                                                        data.edition = stateList.GetAttribute("edition");
                                                        data.major = stateList.GetAttribute("major");
                                                        data.minor = stateList.GetAttribute("minor");
                                                        stateList.Read();
                                                        data.path = stateList.Value;
                                                    }
                                                }
                                            }
                                            else if (param.IsStartElement("help"))
                                            {
                                                // help elements, reached through the html wrapper,
                                                // fill contents.html5Help with the same edition,
                                                // major, minor and path fields.
                                                indexData = -1;
                                                var halpList = param.ReadSubtree();
                                                while (halpList.Read())
                                                {
                                                    if (halpList.IsStartElement("list"))
                                                    {
                                                        indexData++;
                                                        items[indexItems].contents.html5Help.list.Add(new ModelListXmlData.Item.Contents.Data(items[indexItems].contents));
                                                        var data = items[indexItems].contents.html5Help.list[indexData];
                                                        data.edition = halpList.GetAttribute("edition");
                                                        data.major = halpList.GetAttribute("major");
                                                        data.minor = halpList.GetAttribute("minor");
                                                        halpList.Read();
                                                        data.path = halpList.Value;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with its exception and passed on to the caller, so a
                // half-filled ModelListXmlData is never returned from here.
                LogUtil.e(logTag, $"ModelListParse() Exception", ex);
                throw ex;
            }
            // Returned once the whole document has been read; an input without any item element
            // yields an object with no items added.
            return modelListXmlData;
        }

        /// <summary>
        /// Builds an AlarmXmlData from an alarm document: header fields, categories of alarms with
        /// their trouble solutions, and an image list whose path is prefixed with baseUrl. Nothing
        /// is filled in unless an alarmlist element appears; every other element seen by the outer
        /// loop is ignored.
        /// </summary>
        public static AlarmXmlData AlarmParse(string xmlString, string baseUrl = null)
        {
            var stream = ToStream(xmlString);
            var alarmXmlData = new AlarmXmlData();
            try
            {
                // The reader is created with default settings, so whitespace nodes are produced;
                // the IsStartElement tests still work because IsStartElement first moves to the
                // next content node.
                var reader = XmlReader.Create(stream);
                while (reader.Read())
                {
                    //Reject if Element does not exist.
                    if (reader.IsEmptyElement) continue;
                    {
                        // The whole alarmlist is consumed through this subtree, so afterwards the
                        // outer loop only moves on to whatever follows it.
                        if (reader.IsStartElement("alarmlist"))
                        {
                            var root = reader.ReadSubtree();
                            while (root.Read())
                            {
                                //Store highlevel tag and category tag in alarmXmlData.
                                if (root.IsStartElement("header"))
                                {
                                    // Header values are stored as raw text, without the
                                    // ParseXmlText step applied to category and alarm values
                                    // further down.
                                    var header = root.ReadSubtree();
                                    //Get the tags for the Header tags.
                                    while (header.Read())
                                    {
                                        // ptype is tested in its own if, ahead of the else-if
                                        // chain. After it matches, the reader sits on ptype's text
                                        // node, so none of the following tests match in the same
                                        // pass and no node is read twice.
                                        if (header.IsStartElement("ptype"))
                                        {
                                            header.Read();
                                            //Save the product type of the product.
                                            alarmXmlData.header.pType = header.Value;
                                        }
                                        if (header.IsStartElement("model"))
                                        {
                                            header.Read();
                                            //Save the model name of the product.
                                            alarmXmlData.header.model = header.Value;
                                        }
                                        else if (header.IsStartElement("docno"))
                                        {
                                            header.Read();
                                            //DocNO. of stored products.
                                            alarmXmlData.header.docno = header.Value;
                                        }
                                        else if (header.IsStartElement("docregion"))
                                        {
                                            header.Read();
                                            //Store the type of language of the product.
                                            alarmXmlData.header.docregion = header.Value;
                                        }
                                        else if (header.IsStartElement("edition"))
                                        {
                                            header.Read();
                                            //Store the edition of the product.
                                            alarmXmlData.header.edition = header.Value;
                                        }
                                        else if (header.IsStartElement("version"))
                                        {
                                            // major and minor are read from the version element's
                                            // children and kept as text, not converted to numbers.
                                            var version = header.ReadSubtree();
                                            //Get the parts of the file list for model version.
                                            while (version.Read())
                                            {
                                                //Latest major model/version of product.
                                                if (version.IsStartElement("major"))
                                                {
                                                    version.Read();
                                                    //Store high-level version information of products.
                                                    alarmXmlData.header.version.major = version.Value;
                                                }
                                                else if (version.IsStartElement("minor"))
                                                {
                                                    version.Read();
                                                    //The smallest model/version of the most recent product.
                                                    alarmXmlData.header.version.minor = version.Value;
                                                }
                                            }

                                        }
                                    }
                                }
                                else if (root.IsStartElement("category"))
                                {
                                    //Create Category Entity.
                                    var category = new AlarmXmlData.Category(alarmXmlData);
                                    // The Category takes alarmXmlData as its parent and is
                                    // appended to categories only after its whole subtree, every
                                    // alarm included, has been read.
                                    var alarmCategory = root.ReadSubtree();
                                    //Category tag part
                                    while (alarmCategory.Read())
                                    {
                                        if (alarmCategory.IsStartElement("name"))
                                        {
                                            // name and type, like all alarm texts below, pass
                                            // through StringExtensions.ParseXmlText before being
                                            // stored.
                                            alarmCategory.Read();
                                            //Category tags alarm code
                                            category.name = StringExtensions.ParseXmlText(alarmCategory.Value);
                                        }
                                        else if (alarmCategory.IsStartElement("type"))
                                        {
                                            alarmCategory.Read();
                                            //Category tag alarm type
                                            category.type = StringExtensions.ParseXmlText(alarmCategory.Value);
                                        }
                                        //Tag alarm portion
                                        else if (alarmCategory.IsStartElement("alarm"))
                                        {
                                            //Create Alarm Entity
                                            var alarmData = new AlarmXmlData.Category.Alarm(category);
                                            // Each alarm element becomes one Alarm linked to its
                                            // category. msgph, code, name and note are single
                                            // values, so a repeated element keeps the last one
                                            // read.
                                            var alarmData2 = alarmCategory.ReadSubtree();
                                            //Get a part of alarm tag to store xml tag information of alarm code.
                                            while (alarmData2.Read())
                                            {
                                                if (alarmData2.IsStartElement("msgph"))
                                                {
                                                    alarmData2.Read();
                                                    //Store the message of the alarm code.
                                                    alarmData.msgph = StringExtensions.ParseXmlText(alarmData2.Value);
                                                }
                                                else if (alarmData2.IsStartElement("code"))
                                                {
                                                    alarmData2.Read();
                                                    //Stores the alarm code part of the code.
                                                    alarmData.code = StringExtensions.ParseXmlText(alarmData2.Value);
                                                }
                                                else if (alarmData2.IsStartElement("name"))
                                                {
                                                    alarmData2.Read();
                                                    //Save the message definition information part.
                                                    alarmData.name = StringExtensions.ParseXmlText(alarmData2.Value);
                                                }
                                                else if (alarmData2.IsStartElement("note"))
                                                {
                                                    alarmData2.Read();
                                                    //Stores the note part of the code.
                                                    alarmData.note = StringExtensions.ParseXmlText(alarmData2.Value);
                                                }
                                                else if (alarmData2.IsStartElement("troubleSolution"))
                                                {
                                                    //Create Trouble Solution Entity
                                                    var troubleSolutionData = new AlarmXmlData.Category.Alarm.TroubleSolution(alarmData);
                                                    // An alarm can hold several troubleSolution
                                                    // elements; each yields its own TroubleSolution with
                                                    // separate causes and remedies lists.
                                                    var troubleSolutionData2 = alarmData2.ReadSubtree();
                                                    //It is arranged to be able to be stored in trouble shooting part
                                                    while (troubleSolutionData2.Read())
                                                    {
                                                        if (troubleSolutionData2.IsStartElement("causes"))
                                                        {
                                                            var cause = troubleSolutionData2.ReadSubtree();
                                                            while (cause.Read())
                                                            {
                                                                // The first node this inner subtree yields is the
                                                                // outer causes element itself, which this test
                                                                // matches; text written directly inside causes is
                                                                // therefore collected, and so is the text of any
                                                                // causes elements nested within it.
                                                                if (cause.IsStartElement("causes"))
                                                                {
                                                                    cause.Read();
                                                                    //Store each point of the cause.
                                                                    troubleSolutionData.causes.Add(StringExtensions.ParseXmlText(cause.Value));
                                                                }
                                                            }
                                                        }
                                                        else if (troubleSolutionData2.IsStartElement("remedy"))
                                                        {
                                                            var remedy = troubleSolutionData2.ReadSubtree();
                                                            while (remedy.Read())
                                                            {
                                                                // Each step element adds one remedy, in document
                                                                // order.
                                                                if (remedy.IsStartElement("step"))
                                                                {
                                                                    //Get each point of the countermeasure.
                                                                    remedy.Read();
                                                                    troubleSolutionData.remedies.Add(StringExtensions.ParseXmlText(remedy.Value));
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // The TroubleSolution is added only after its
                                                    // subtree ends, so both of its lists are complete by
                                                    // then.
                                                    alarmData.troubleSolutions.Add(troubleSolutionData);
                                                }
                                            }
                                            // The alarm, and after it the category, is attached to
                                            // its parent only once every one of its children has
                                            // been read.
                                            category.alarms.Add(alarmData);
                                        }
                                    }
                                    alarmXmlData.categories.Add(category);
                                }
                                //Store image data needed to display HTML.
                                else if (root.IsStartElement("img_list"))
                                {
                                    // img_list may contain a path and a file_list, both stored on
                                    // the single imageList; a second img_list would overwrite the
                                    // path and add its files to the same list.
                                    var img_list = root.ReadSubtree();
                                    while (img_list.Read())
                                    {
                                        //Stores the path to the image necessary for displaying HTML.
                                        if (img_list.IsStartElement("path"))
                                        {
                                            // The stored path is baseUrl followed directly by the
                                            // text, with no separator added. Example: baseUrl
                                            // "base/" and text "img/" give "base/img/"; with
                                            // baseUrl left null the stored path is just "img/".
                                            img_list.Read();
                                            //Attach base url and image path and store
                                            alarmXmlData.imageList.path = baseUrl + img_list.Value;
                                        }
                                        //Store the file name required to display HTML.
                                        else if (img_list.IsStartElement("file_list"))
                                        {
                                            var file_list = img_list.ReadSubtree();
                                            while (file_list.Read())
                                            {
                                                if (file_list.IsStartElement("file"))
                                                {
                                                    file_list.Read();
                                                    // File names are stored as read, without baseUrl and
                                                    // without ParseXmlText.
                                                    alarmXmlData.imageList.fileList.Add(file_list.Value);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, from malformed XML to an exception thrown by a data class, is
                // rethrown as a plain Exception whose message is only this tag.
                throw new Exception("XmlParser::AlarmParse");
            }
            return alarmXmlData;
        }

        /// <summary>
        /// Builds a StateXmlData from a state document: header fields, one State per state element
        /// with its name and trouble solutions, and an image list whose path is prefixed with
        /// baseUrl.
        /// </summary>
        public static StateXmlData StateParse(string xmlString, string baseUrl = null)
        {
            // The same string-to-stream step used by each string-based parser in this class.
            var stream = ToStream(xmlString);
            var stateXmlData = new StateXmlData();
            try
            {
                // There is no outer loop here: IsStartElement first skips the XML declaration,
                // whitespace and comments, then checks that the document element is statelist. Any
                // other root leaves the returned StateXmlData unfilled without raising an error.
                var reader = XmlReader.Create(stream);
                //If the upper tag (StateList) exists, stores the tag information under it.
                if (reader.IsStartElement("statelist"))
                {
                    var root = reader.ReadSubtree();
                    while (root.Read())
                    {
                        //Store highlevel tag and state tag in stateXmlData.
                        if (root.IsStartElement("header"))
                        {
                            var header = root.ReadSubtree();
                            while (header.Read())
                            {

                                // As in AlarmParse, ptype stands outside the else-if chain; after
                                // it matches, the reader is on a text node, so the later tests
                                // fail for that pass.
                                if (header.IsStartElement("ptype"))
                                {
                                    header.Read();
                                    //Save the product type of the product.
                                    stateXmlData.header.pType = header.Value;
                                }
                                if (header.IsStartElement("model"))
                                {
                                    header.Read();
                                    //Save the model name of the product.
                                    stateXmlData.header.model = header.Value;
                                }
                                else if (header.IsStartElement("docno"))
                                {
                                    header.Read();
                                    //DocNO. of stored products.
                                    stateXmlData.header.docno = header.Value;
                                }
                                else if (header.IsStartElement("docregion"))
                                {
                                    header.Read();
                                    //Store the type of language of the product.
                                    stateXmlData.header.docregion = header.Value;
                                }
                                else if (header.IsStartElement("edition"))
                                {
                                    header.Read();
                                    //Store the edition of the product.
                                    stateXmlData.header.edition = header.Value;
                                }
                                else if (header.IsStartElement("version"))
                                {
                                    var version = header.ReadSubtree();
                                    //Get the parts of the file list for model version.
                                    while (version.Read())
                                    {
                                        //Latest major model/version of product.
                                        if (version.IsStartElement("major"))
                                        {
                                            version.Read();
                                            //Store high-level version information of products.
                                            stateXmlData.header.version.major = version.Value;
                                        }
                                        else if (version.IsStartElement("minor"))
                                        {
                                            version.Read();
                                            //The smallest model/version of the most recent product.
                                            stateXmlData.header.version.minor = version.Value;
                                        }
                                    }
                                }
                            }
                        }
                        //Store low - level tag and state tag in stateXmlData.
                        else if (root.IsStartElement("state"))
                        {
                            //Create State Entry
                            var state = new StateXmlData.State(stateXmlData);
                            // A State is created for each state element, linked to stateXmlData,
                            // and added to states only after its name and trouble solutions have
                            // been read.
                            var stateCategory = root.ReadSubtree();
                            //State tag part
                            while (stateCategory.Read())
                            {
                                //Tag Name Department
                                if (stateCategory.IsStartElement("name"))
                                {
                                    stateCategory.Read();
                                    //Save corresponding state tags to state name
                                    state.name = StringExtensions.ParseXmlText(stateCategory.Value);
                                }
                                //Trouble solution
                                else if (stateCategory.IsStartElement("troubleSolution"))
                                {
                                    var trouble = stateCategory.ReadSubtree();
                                    // One TroubleSolution per troubleSolution element, attached to
                                    // its state when that element ends.
                                    var stateTroubleSolutionData = new StateXmlData.State.TroubleSolution(state);
                                    //Trouble Tag Part
                                    while (trouble.Read())
                                    {
                                        //Cause department
                                        if (trouble.IsStartElement("causes"))
                                        {
                                            // Here each causes element holds its text directly and
                                            // adds exactly one cause; there is no nested causes
                                            // level as in AlarmParse.
                                            trouble.Read();
                                            stateTroubleSolutionData.causes.Add(StringExtensions.ParseXmlText(trouble.Value));
                                        }
                                        //Countermeasures Department
                                        else if (trouble.IsStartElement("remedy"))
                                        {
                                            //Remedies for tag departments
                                            var remedy = trouble.ReadSubtree();
                                            //Remedies
                                            while (remedy.Read())
                                            {
                                                // Remedies are collected from step elements in
                                                // document order.
                                                if (remedy.IsStartElement("step"))
                                                {
                                                    remedy.Read();
                                                    //Remedy Add Department
                                                    stateTroubleSolutionData.remedies.Add(StringExtensions.ParseXmlText(remedy.Value));
                                                }
                                            }
                                        }
                                    }
                                    //Trouble Shooting Department Data Registration to State
                                    state.troubleSolutions.Add(stateTroubleSolutionData);
                                }
                            }
                            // The state is appended once its subtree ends, so states follow
                            // document order.
                            stateXmlData.states.Add(state);
                        }
                        //Store image data needed to display HTML.
                        else if (root.IsStartElement("img_list"))
                        {
                            // Image handling is the same as in AlarmParse: baseUrl joined directly
                            // to the path text, and raw file names.
                            var img_list = root.ReadSubtree();
                            while (img_list.Read())
                            {
                                //Stores the path to the image necessary for displaying HTML.
                                if (img_list.IsStartElement("path"))
                                {
                                    img_list.Read();
                                    //Attach base url and image path and store
                                    stateXmlData.imageList.path = baseUrl + img_list.Value;
                                }
                                //Store the file name required to display HTML.
                                else if (img_list.IsStartElement("file_list"))
                                {
                                    var file_list = img_list.ReadSubtree();
                                    while (file_list.Read())
                                    {
                                        if (file_list.IsStartElement("file"))
                                        {
                                            file_list.Read();
                                            stateXmlData.imageList.fileList.Add(file_list.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Failures come back as a plain Exception tagged with the method name.
                throw new Exception("XmlParser::StateParse");
            }
            return stateXmlData;
        }

        /// <summary>
        /// Builds a ParamXmlData from a parameter document whose root is paramlist: header,
        /// categories with subcategories of parameters, each parameter's basic information,
        /// control-mode attributes and setting choices, and an image list.
        /// </summary>
        public static ParamXmlData ParamParse(string xmlString, string baseUrl = null)
        {
            var stream = ToStream(xmlString);
            var paramXmlData = new ParamXmlData();

            try
            {
                var reader = XmlReader.Create(stream);
                // Like StateParse, only a document whose root is paramlist is read; otherwise an
                // empty ParamXmlData is returned.
                if (reader.IsStartElement("paramlist"))
                {
                    var root = reader.ReadSubtree();
                    while (root.Read())
                    {
                        if (root.IsStartElement("header"))
                        {
                            var header = root.ReadSubtree();
                            while (header.Read())
                            {
                                // ptype again stands apart from the else-if chain that follows, so
                                // after its text read none of the later tests match in that pass.
                                if (header.IsStartElement("ptype"))
                                {
                                    header.Read();
                                    paramXmlData.header.pType = header.Value;
                                }
                                if (header.IsStartElement("model"))
                                {
                                    header.Read();
                                    paramXmlData.header.model = header.Value;
                                }
                                else if (header.IsStartElement("docno"))
                                {
                                    header.Read();
                                    paramXmlData.header.docno = header.Value;
                                }
                                else if (header.IsStartElement("docregion"))
                                {
                                    header.Read();
                                    paramXmlData.header.docregion = header.Value;
                                }
                                else if (header.IsStartElement("edition"))
                                {
                                    header.Read();
                                    paramXmlData.header.edition = header.Value;
                                }
                                else if (header.IsStartElement("version"))
                                {
                                    var version = header.ReadSubtree();
                                    while (version.Read())
                                    {
                                        if (version.IsStartElement("major"))
                                        {
                                            version.Read();
                                            paramXmlData.header.version.major = version.Value;
                                        }
                                        else if (version.IsStartElement("minor"))
                                        {
                                            version.Read();
                                            paramXmlData.header.version.minor = version.Value;
                                        }
                                    }
                                }
                            }
                        }
                        else if (root.IsStartElement("category"))
                        {
                            // Categories carry a number and a name, both kept as text after
                            // ParseXmlText, plus their subcategories.
                            var category = new ParamXmlData.Category(paramXmlData);
                            var cateCotent = root.ReadSubtree();
                            while (cateCotent.Read())
                            {
                                // The category number is stored as text, not converted to a
                                // number.
                                if (cateCotent.IsStartElement("number"))
                                {
                                    cateCotent.Read();
                                    category.number = StringExtensions.ParseXmlText(cateCotent.Value);
                                }
                                else if (cateCotent.IsStartElement("name"))
                                {
                                    cateCotent.Read();
                                    category.name = StringExtensions.ParseXmlText(cateCotent.Value);
                                }
                                else if (cateCotent.IsStartElement("subcategory"))
                                {
                                    // A SubCategory is created per subcategory element, linked to
                                    // its category, and added once its whole subtree, parameters
                                    // included, has been read.
                                    var subCateCotent = new ParamXmlData.Category.SubCategory(category);
                                    var subCate = cateCotent.ReadSubtree();
                                    while (subCate.Read())
                                    {
                                        if (subCate.IsStartElement("number"))
                                        {
                                            subCate.Read();
                                            subCateCotent.number = StringExtensions.ParseXmlText(subCate.Value);
                                        }
                                        else if (subCate.IsStartElement("name"))
                                        {
                                            subCate.Read();
                                            subCateCotent.name = StringExtensions.ParseXmlText(subCate.Value);
                                        }
                                        else if (cateCotent.IsStartElement("param"))
                                        {
                                            // Each param element becomes one Param linked to its
                                            // subcategory and is appended to subCateCotent.param
                                            // after its basic_info and setting_info have been
                                            // read.
                                            var paramCotent = new ParamXmlData.Category.SubCategory.Param(subCateCotent);
                                            var param = subCate.ReadSubtree();

                                            while (param.Read())
                                            {
                                                if (param.IsStartElement("basic_info"))
                                                {

                                                    // basic_info holds single values; a repeated child
                                                    // overwrites the earlier one.
                                                    var basic_info = param.ReadSubtree();

                                                    while (basic_info.Read())
                                                    {
                                                        if (basic_info.IsStartElement("number"))
                                                        {
                                                            basic_info.Read();
                                                            paramCotent.basicInfo.number = StringExtensions.ParseXmlText(basic_info.Value);
                                                        }
                                                        else if (basic_info.IsStartElement("name"))
                                                        {
                                                            basic_info.Read();
                                                            paramCotent.basicInfo.name = StringExtensions.ParseXmlText(basic_info.Value);
                                                        }
                                                        else if (basic_info.IsStartElement("desc"))
                                                        {
                                                            basic_info.Read();
                                                            paramCotent.basicInfo.desc = StringExtensions.ParseXmlText(basic_info.Value);
                                                        }
                                                        else if (basic_info.IsStartElement("control_mode"))
                                                        {
                                                            var control_mode = basic_info.ReadSubtree();
                                                            // CMInfo is taken from
                                                            // paramCotent.basicInfo.controlMode, and the mode
                                                            // children below are written through it.
                                                            var CMInfo = paramCotent.basicInfo.controlMode;
                                                            while (control_mode.Read())
                                                            {
                                                                // Each control-mode element carries its setting in a
                                                                // value attribute rather than as text. A mode
                                                                // element that is absent leaves its field as it was,
                                                                // and one without a value attribute stores null.
                                                                if (control_mode.IsStartElement("vf"))
                                                                {
                                                                    CMInfo.vfValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                if (control_mode.IsStartElement("clvf"))
                                                                {
                                                                    CMInfo.clvfValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                    if (control_mode.IsStartElement("aolv"))
                                                                {
                                                                    CMInfo.aolvValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                        if (control_mode.IsStartElement("olv"))
                                                                {
                                                                    CMInfo.olvValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                            if (control_mode.IsStartElement("clv"))
                                                                {
                                                                    CMInfo.clvValue = control_mode.GetAttribute("value");

                                                                }
                                                                else
                                                                             if (control_mode.IsStartElement("aolvpm"))
                                                                {
                                                                    CMInfo.aolvpmValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                            if (control_mode.IsStartElement("olvpm"))
                                                                {
                                                                    CMInfo.olvpmValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                                if (control_mode.IsStartElement("clvpm"))
                                                                {
                                                                    CMInfo.clvpmValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                                    if (control_mode.IsStartElement("ezolv"))
                                                                {
                                                                    CMInfo.ezolvValue = control_mode.GetAttribute("value");

                                                                }

                                                            }

                                                        }
                                                        else if (basic_info.IsStartElement("default"))
                                                        {
                                                            // default, range and addr are text children passed
                                                            // through ParseXmlText.
                                                            basic_info.Read();
                                                            paramCotent.basicInfo.defaultValue = StringExtensions.ParseXmlText(basic_info.Value);
                                                        }
                                                        else if (basic_info.IsStartElement("range"))
                                                        {
                                                            basic_info.Read();
                                                            paramCotent.basicInfo.range = StringExtensions.ParseXmlText(basic_info.Value);
                                                        }
                                                        else if (basic_info.IsStartElement("addr"))
                                                        {
                                                            basic_info.Read();
                                                            paramCotent.basicInfo.addr = StringExtensions.ParseXmlText(basic_info.Value);
                                                        }
                                                        else if (basic_info.IsStartElement("run"))
                                                        {
                                                            // run and expert, unlike the other basic fields,
                                                            // come from a value attribute, so they are read
                                                            // without moving to a text child.
                                                            paramCotent.basicInfo.run = basic_info.GetAttribute("value");

                                                        }
                                                        else if (basic_info.IsStartElement("expert"))
                                                        {
                                                            paramCotent.basicInfo.expert = basic_info.GetAttribute("value");
                                                        }
                                                    }
                                                }
                                                else if (param.IsStartElement("setting_info"))
                                                {
                                                    // setting_info may list several setting elements and
                                                    // one ux_xx_param element.
                                                    var setting_info = param.ReadSubtree();

                                                    while (setting_info.Read())
                                                    {
                                                        if (setting_info.IsStartElement("setting"))
                                                        {
                                                            // Each setting gets a fresh Setting with its own
                                                            // empty settingInfo list, which will hold that
                                                            // setting's sub_setting entries.
                                                            var settingInfo = new ParamXmlData.Category.SubCategory.Param.Setting();
                                                            settingInfo.settingInfo = new List<ParamXmlData.Category.SubCategory.Param.Setting>();
                                                            // Because a sub_setting is read through its own
                                                            // subtree, its value, desc and detail do not
                                                            // overwrite those of the enclosing setting.
                                                            var subSetting = setting_info.ReadSubtree();
                                                            while (subSetting.Read())
                                                            {
                                                                if (subSetting.IsStartElement("value"))
                                                                {
                                                                    subSetting.Read();
                                                                    // Setting texts pass through ParseXmlText like the
                                                                    // other parameter texts.
                                                                    settingInfo.value = StringExtensions.ParseXmlText(subSetting.Value);
                                                                }
                                                                else if (subSetting.IsStartElement("desc"))
                                                                {
                                                                    subSetting.Read();
                                                                    settingInfo.desc = StringExtensions.ParseXmlText(subSetting.Value);
                                                                }
                                                                else if (subSetting.IsStartElement("detail"))
                                                                {
                                                                    subSetting.Read();
                                                                    settingInfo.detail = StringExtensions.ParseXmlText(subSetting.Value);
                                                                }
                                                                else if (subSetting.IsStartElement("sub_setting"))
                                                                {
                                                                    // A sub_setting yields a nested Setting filled from
                                                                    // its value, desc and detail children.
                                                                    var settingInfoSub = new ParamXmlData.Category.SubCategory.Param.Setting();
                                                                    var sub = subSetting.ReadSubtree();
                                                                    while (sub.Read())
                                                                    {
                                                                        if (sub.IsStartElement("value"))
                                                                        {
                                                                            sub.Read();
                                                                            settingInfoSub.value = StringExtensions.ParseXmlText(sub.Value);
                                                                        }
                                                                        else if (sub.IsStartElement("desc"))
                                                                        {
                                                                            sub.Read();
                                                                            settingInfoSub.desc = StringExtensions.ParseXmlText(sub.Value);
                                                                        }
                                                                        else if (sub.IsStartElement("detail"))
                                                                        {
                                                                            sub.Read();
                                                                            settingInfoSub.detail = StringExtensions.ParseXmlText(sub.Value);
                                                                        }
                                                                    }
                                                                    // Each sub_setting is added to the parent setting's
                                                                    // list in document order.
                                                                    settingInfo.settingInfo.Add(settingInfoSub);
                                                                }

                                                            }
                                                            // The setting is appended after its subtree ends,
                                                            // carrying all of its sub settings.
                                                            paramCotent.settingInfo.Add(settingInfo);
                                                        }
                                                        else if (setting_info.IsStartElement("ux_xx_param"))
                                                        {
                                                            // ux_xx_param sits under setting_info but is stored
                                                            // on basicInfo.convertUx.
                                                            setting_info.Read();
                                                            paramCotent.basicInfo.convertUx = StringExtensions.ParseXmlText(setting_info.Value);
                                                        }
                                                    }
                                                }
                                            }

                                            subCateCotent.param.Add(paramCotent);
                                        }
                                    }
                                    // Subcategories and then categories are appended to their
                                    // parents when their own subtrees end, so the lists come out
                                    // in document order.
                                    category.subCategories.Add(subCateCotent);
                                }
                            }
                            paramXmlData.categories.Add(category);
                        }
                        //Store image data needed to display HTML.
                        else if (root.IsStartElement("img_list"))
                        {
                            // Image list handling matches AlarmParse: baseUrl joined directly to
                            // the path text, raw file names.
                            var img_list = root.ReadSubtree();
                            while (img_list.Read())
                            {
                                //Stores the path to the image necessary for displaying HTML.
                                if (img_list.IsStartElement("path"))
                                {
                                    img_list.Read();
                                    //Attach base url and image path and store
                                    paramXmlData.imageList.path = baseUrl + img_list.Value;
                                }
                                //Store the file name required to display HTML.
                                else if (img_list.IsStartElement("file_list"))
                                {
                                    var file_list = img_list.ReadSubtree();
                                    while (file_list.Read())
                                    {
                                        if (file_list.IsStartElement("file"))
                                        {
                                            file_list.Read();
                                            paramXmlData.imageList.fileList.Add(file_list.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure becomes a plain Exception carrying this tag as its message.
                throw new Exception("XmlParser::ParmParse");
            }
            return paramXmlData;
        }

        /// <summary>
        /// Builds a MonitorXmlData from a monitor document whose root is monitorlist: header,
        /// categories with subcategories of monitors, each monitor's information, control-mode
        /// attributes, setting entries and bit entries, and an image list.
        /// </summary>
        public static MonitorXmlData MonitorParse(string xmlString, string baseUrl = null)
        {
            var stream = ToStream(xmlString);
            var monitorXmlData = new MonitorXmlData();

            try
            {
                var reader = XmlReader.Create(stream);
                // A document with another root returns an empty MonitorXmlData.
                if (reader.IsStartElement("monitorlist"))
                {
                    var root = reader.ReadSubtree();
                    while (root.Read())
                    {
                        if (root.IsStartElement("header"))
                        {
                            var header = root.ReadSubtree();
                            while (header.Read())
                            {
                                // ptype stands apart from the else-if chain here too.
                                if (header.IsStartElement("ptype"))
                                {
                                    header.Read();
                                    monitorXmlData.header.pType = header.Value;
                                }
                                if (header.IsStartElement("model"))
                                {
                                    header.Read();
                                    monitorXmlData.header.model = header.Value;
                                }
                                else if (header.IsStartElement("docno"))
                                {
                                    header.Read();
                                    monitorXmlData.header.docno = header.Value;
                                }
                                else if (header.IsStartElement("docregion"))
                                {
                                    header.Read();
                                    monitorXmlData.header.docregion = header.Value;
                                }
                                else if (header.IsStartElement("edition"))
                                {
                                    header.Read();
                                    monitorXmlData.header.edition = header.Value;
                                }
                                else if (header.IsStartElement("version"))
                                {
                                    var version = header.ReadSubtree();
                                    while (version.Read())
                                    {
                                        if (version.IsStartElement("major"))
                                        {
                                            version.Read();
                                            monitorXmlData.header.version.major = version.Value;
                                        }
                                        else if (version.IsStartElement("minor"))
                                        {
                                            version.Read();
                                            monitorXmlData.header.version.minor = version.Value;
                                        }
                                    }

                                }
                            }
                        }
                        else if (root.IsStartElement("category"))
                        {
                            // Category, subcategory and monitor objects are each created with
                            // their parent and added once their subtrees end, keeping document
                            // order.
                            var category = new MonitorXmlData.Category(monitorXmlData);
                            var cateCotent = root.ReadSubtree();
                            while (cateCotent.Read())
                            {
                                if (cateCotent.IsStartElement("number"))
                                {
                                    cateCotent.Read();
                                    category.number = StringExtensions.ParseXmlText(cateCotent.Value);
                                }
                                else if (cateCotent.IsStartElement("name"))
                                {
                                    cateCotent.Read();
                                    category.name = StringExtensions.ParseXmlText(cateCotent.Value);
                                }
                                else if (cateCotent.IsStartElement("subcategory"))
                                {
                                    var subCateCotent = new MonitorXmlData.Category.SubCategory(category);
                                    var subCate = cateCotent.ReadSubtree();
                                    while (subCate.Read())
                                    {
                                        if (subCate.IsStartElement("number"))
                                        {
                                            subCate.Read();
                                            subCateCotent.number = StringExtensions.ParseXmlText(subCate.Value);
                                        }
                                        else if (subCate.IsStartElement("name"))
                                        {
                                            subCate.Read();
                                            subCateCotent.name = StringExtensions.ParseXmlText(subCate.Value);
                                        }
                                        else if (cateCotent.IsStartElement("monitor"))
                                        {
                                            // Each monitor element yields one Monitor, filled from
                                            // its monitor_info, setting_info and bit_info
                                            // sections.
                                            var monitorCotent = new MonitorXmlData.Category.SubCategory.Monitor(subCateCotent);
                                            var monitor = subCate.ReadSubtree();

                                            while (monitor.Read())
                                            {
                                                if (monitor.IsStartElement("monitor_info"))
                                                {

                                                    var Monitor_info = monitor.ReadSubtree();

                                                    while (Monitor_info.Read())
                                                    {
                                                        if (Monitor_info.IsStartElement("number"))
                                                        {
                                                            Monitor_info.Read();
                                                            monitorCotent.monitorInfo.number = StringExtensions.ParseXmlText(Monitor_info.Value);
                                                        }
                                                        else if (Monitor_info.IsStartElement("name"))
                                                        {
                                                            Monitor_info.Read();
                                                            monitorCotent.monitorInfo.name = StringExtensions.ParseXmlText(Monitor_info.Value);
                                                        }
                                                        else if (Monitor_info.IsStartElement("desc"))
                                                        {
                                                            Monitor_info.Read();
                                                            monitorCotent.monitorInfo.desc = StringExtensions.ParseXmlText(Monitor_info.Value);
                                                        }
                                                        else if (Monitor_info.IsStartElement("control_mode"))
                                                        {
                                                            // Control-mode values are read from value
                                                            // attributes, as in ParamParse.
                                                            var control_mode = Monitor_info.ReadSubtree();
                                                            var CMInfo = monitorCotent.monitorInfo.controlMode;
                                                            while (control_mode.Read())
                                                            {
                                                                if (control_mode.IsStartElement("vf"))
                                                                {
                                                                    CMInfo.vfValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                    if (control_mode.IsStartElement("clvf"))
                                                                {
                                                                    CMInfo.clvfValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                if (control_mode.IsStartElement("aolv"))
                                                                {
                                                                    CMInfo.aolvValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                        if (control_mode.IsStartElement("olv"))
                                                                {
                                                                    CMInfo.olvValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                            if (control_mode.IsStartElement("clv"))
                                                                {
                                                                    CMInfo.clvValue = control_mode.GetAttribute("value");

                                                                }
                                                                else
                                                                             if (control_mode.IsStartElement("aolvpm"))
                                                                {
                                                                    CMInfo.aolvpmValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                            if (control_mode.IsStartElement("olvpm"))
                                                                {
                                                                    CMInfo.olvpmValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                                if (control_mode.IsStartElement("clvpm"))
                                                                {
                                                                    CMInfo.clvpmValue = control_mode.GetAttribute("value");
                                                                }
                                                                else
                                                                                    if (control_mode.IsStartElement("ezolv"))
                                                                {
                                                                    CMInfo.ezolvValue = control_mode.GetAttribute("value");

                                                                }

                                                            }

                                                        }
                                                        else if (Monitor_info.IsStartElement("aol"))
                                                        {
                                                            // aol, unit and addr are text children passed
                                                            // through ParseXmlText.
                                                            Monitor_info.Read();
                                                            monitorCotent.monitorInfo.aol = StringExtensions.ParseXmlText(Monitor_info.Value);
                                                        }
                                                        else if (Monitor_info.IsStartElement("unit"))
                                                        {
                                                            Monitor_info.Read();
                                                            monitorCotent.monitorInfo.unit = StringExtensions.ParseXmlText(Monitor_info.Value);
                                                        }
                                                        else if (Monitor_info.IsStartElement("addr"))
                                                        {
                                                            Monitor_info.Read();
                                                            monitorCotent.monitorInfo.addr = StringExtensions.ParseXmlText(Monitor_info.Value);
                                                        }
                                                        else if (Monitor_info.IsStartElement("expert"))
                                                        {
                                                            // expert alone among the monitor_info fields comes
                                                            // from a value attribute.
                                                            monitorCotent.monitorInfo.expert = Monitor_info.GetAttribute("value");
                                                        }
                                                    }
                                                }
                                                else if (monitor.IsStartElement("setting_info"))
                                                {
                                                    var setting_info = monitor.ReadSubtree();
                                                    while (setting_info.Read())
                                                    {
                                                        if (setting_info.IsStartElement("setting"))
                                                        {
                                                            // Each setting becomes a SettingInfo linked to its
                                                            // monitor, with value, desc and detail; unlike
                                                            // ParamParse there is no sub_setting level here.
                                                            var settingInfo = new MonitorXmlData.Category.SubCategory.Monitor.SettingInfo(monitorCotent);
                                                            var subSetting = setting_info.ReadSubtree();
                                                            while (subSetting.Read())
                                                            {
                                                                if (subSetting.IsStartElement("value"))
                                                                {
                                                                    subSetting.Read();
                                                                    settingInfo.value = StringExtensions.ParseXmlText(subSetting.Value);
                                                                }
                                                                else if (subSetting.IsStartElement("desc"))
                                                                {
                                                                    subSetting.Read();
                                                                    settingInfo.desc = StringExtensions.ParseXmlText(subSetting.Value);
                                                                }
                                                                else if (subSetting.IsStartElement("detail"))
                                                                {
                                                                    subSetting.Read();
                                                                    settingInfo.detail = StringExtensions.ParseXmlText(subSetting.Value);
                                                                }
                                                            }
                                                            monitorCotent.settingInfo.Add(settingInfo);
                                                        }
                                                    }
                                                }
                                                else if (monitor.IsStartElement("bit_info"))
                                                {
                                                    // bit_info lists bit elements, each with value, desc
                                                    // and detail text.
                                                    var root_2 = monitor.ReadSubtree();
                                                    while (root_2.Read())
                                                    {
                                                        if (root_2.IsStartElement("bit"))
                                                        {
                                                            // A BitInfo is created per bit, linked to its
                                                            // monitor, and appended after its subtree ends, so
                                                            // entries follow document order.
                                                            var bitInfo = new MonitorXmlData.Category.SubCategory.Monitor.BitInfo(monitorCotent);
                                                            var subBit = root_2.ReadSubtree();
                                                            while (subBit.Read())
                                                            {
                                                                if (subBit.IsStartElement("value"))
                                                                {
                                                                    subBit.Read();
                                                                    bitInfo.value = StringExtensions.ParseXmlText(subBit.Value);
                                                                }
                                                                else if (subBit.IsStartElement("desc"))
                                                                {
                                                                    subBit.Read();
                                                                    bitInfo.desc = StringExtensions.ParseXmlText(subBit.Value);
                                                                }
                                                                else if (subBit.IsStartElement("detail"))
                                                                {
                                                                    subBit.Read();
                                                                    bitInfo.detail = StringExtensions.ParseXmlText(subBit.Value);
                                                                }
                                                            }
                                                            monitorCotent.bitInfo.Add(bitInfo);
                                                        }
                                                    }
                                                }
                                            }
                                            // The monitor is attached to its subcategory after all
                                            // three of its sections are read.
                                            subCateCotent.monitors.Add(monitorCotent);
                                        }
                                    }
                                    category.subCategories.Add(subCateCotent);
                                }
                            }
                            monitorXmlData.categories.Add(category);
                        }
                        else if (root.IsStartElement("img_list"))
                        {
                            var img_list = root.ReadSubtree();
                            while (img_list.Read())
                            {
                                if (img_list.IsStartElement("path"))
                                {
                                    img_list.Read();
                                    monitorXmlData.imageList.path = baseUrl + img_list.Value;
                                }
                                else if (img_list.IsStartElement("file_list"))
                                {
                                    var file_list = img_list.ReadSubtree();
                                    while (file_list.Read())
                                    {
                                        if (file_list.IsStartElement("file"))
                                        {
                                            file_list.Read();
                                            monitorXmlData.imageList.fileList.Add(file_list.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
                // Failures become a plain Exception tagged with the method name.
                throw new Exception("XmlParser::MonitorParse");
            }
            return monitorXmlData;
        }
        /// <summary>
        /// bkp
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static DbBackupParameterInfoModel BackupDwbkpParse(string filePath)
        {
            // Builds a DbBackupParameterInfoModel from a backup file given by path, which
            // XmlReader opens directly rather than through ToStream. Header values are located by
            // element name anywhere in the document, and each parameter_info under detail_info
            // becomes one Item in backupParameterList.
            var backupParameterInfoModel = new DbBackupParameterInfoModel();
            try
            {
                //XmlReaderを作る
                var reader = XmlReader.Create(filePath);
                // A flat scan: each header element is matched wherever it appears, and a name that
                // occurs twice keeps the later value. Values go through GetXmlValue, and there is
                // no empty-element skip here as in the string-based parsers.
                while (reader.Read())
                {
                    //Backup_info
                    if (reader.IsStartElement("app_backuplist_id"))
                    {
                        reader.Read();
                        // app_backuplist_id fills backUpKey and cloud_backuplist_id fills
                        // cloudBackupKey; update_date is kept as text in backupTime, not parsed as
                        // a date.
                        backupParameterInfoModel.backUpKey = GetXmlValue(reader.Value);
                    }

                    else if (reader.IsStartElement("cloud_backuplist_id"))
                    {
                        reader.Read();
                        backupParameterInfoModel.cloudBackupKey = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("update_date"))
                    {
                        reader.Read();
                        backupParameterInfoModel.backupTime = GetXmlValue(reader.Value);
                    }
                    //Model information
                    else if (reader.IsStartElement("product_series"))
                    {
                        reader.Read();
                        // Element names and model fields differ: product_series fills modelNo,
                        // product_id inverterId, serial_no serialNo, product_type productFormat,
                        // product_nickname inverterName and comment userComment.
                        backupParameterInfoModel.modelNo = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("product_id"))
                    {
                        reader.Read();
                        backupParameterInfoModel.inverterId = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("serial_no"))
                    {
                        reader.Read();
                        backupParameterInfoModel.serialNo = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("product_type"))
                    {
                        reader.Read();
                        backupParameterInfoModel.productFormat = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("product_nickname"))
                    {
                        reader.Read();
                        backupParameterInfoModel.inverterName = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("control_mode"))
                    {
                        reader.Read();
                        // control_mode, capacity and initialize_mode fill the select fields as
                        // text, not converted to numbers.
                        backupParameterInfoModel.selectControlMode = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("capacity"))
                    {
                        reader.Read();
                        backupParameterInfoModel.selectInverterUnit = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("initialize_mode"))
                    {
                        reader.Read();
                        backupParameterInfoModel.selectInitializeMode = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("soft_version"))
                    {
                        reader.Read();
                        backupParameterInfoModel.softVersion = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("comment"))
                    {
                        reader.Read();
                        backupParameterInfoModel.userComment = GetXmlValue(reader.Value);
                    }
                    //backup data
                    else if (reader.IsStartElement("backup_param"))
                    {
                        reader.Read();
                        // backup_param and backup_ez_param hold the backup payloads as text,
                        // cleaned by GetXmlValue like the header values.
                        backupParameterInfoModel.backUpData = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("backup_ez_param"))
                    {
                        reader.Read();
                        backupParameterInfoModel.backUpDwezData = GetXmlValue(reader.Value);
                    }
                    else if (reader.IsStartElement("detail_info"))
                    {
                        //Store the attributes of each item from parameter_info.
                        //param_no		:index number of the parameter
                        //param_name		:Parameter name corresponding to the index number
                        //param_value	:Value for the corresponding parameter
                        var detail_param = reader.ReadSubtree();
                        // detail_info is walked through a subtree, so its parameter entries are
                        // not matched again by the flat header scan.
                        while (detail_param.Read())
                        {
                            //Store the data of each parameter in backupParameterInfo.
                            if (detail_param.IsStartElement("parameter_info"))
                            {

                                // A new Item for each parameter_info; its fields come from the
                                // param_no, param_name, param_value, param_unit and kind children.
                                var backupParameterInfo = new DbBackupParameterInfoModel.Item();
                                //Read the corresponding Xml.

                                var ParamInfo = reader.ReadSubtree();
                                while (ParamInfo.Read())
                                {
                                    if (ParamInfo.IsStartElement("param_no"))
                                    {
                                        // param_no and param_name are kept as text after
                                        // GetXmlValue; the index is not converted to a number.
                                        ParamInfo.Read();
                                        //Stores the Index number of the parameter.
                                        backupParameterInfo.parameterNo = GetXmlValue(ParamInfo.Value);
                                    }
                                    else if (ParamInfo.IsStartElement("param_name"))
                                    {
                                        ParamInfo.Read();
                                        //Stores the parameter name.
                                        backupParameterInfo.parameterName = GetXmlValue(ParamInfo.Value);
                                    }
                                    else if (ParamInfo.IsStartElement("param_value"))
                                    {
                                        // param_value goes through GetXmlValue and then
                                        // ParseXmlText, while the other item fields only get
                                        // GetXmlValue.
                                        ParamInfo.Read();
                                        //Parameter value to be stored (txt)
                                        backupParameterInfo.parameterValue = StringExtensions.ParseXmlText(GetXmlValue(ParamInfo.Value));
                                    }
                                    else if (ParamInfo.IsStartElement("param_unit"))
                                    {
                                        ParamInfo.Read();
                                        //Store the parameter unit (txt).
                                        backupParameterInfo.unitsName = GetXmlValue(ParamInfo.Value);
                                    }
                                    else if (ParamInfo.IsStartElement("kind"))
                                    {
                                        // kind must be an integer; int.Parse throws on empty or
                                        // non-numeric text, and the catch below then discards the
                                        // whole model. Example: <kind></kind> yields an empty
                                        // string, int.Parse fails, and the method returns null.
                                        ParamInfo.Read();
                                        //Store the data types of parameters.
                                        backupParameterInfo.parameterType = int.Parse(GetXmlValue(ParamInfo.Value));
                                    }
                                }
                                //Display text of the parameter value
                                backupParameterInfo.parameterDisplayValue = MemobusUtils.GetValueText(backupParameterInfo.parameterValue, backupParameterInfo.unitsName);
                                // The item is added only after its display text was built from
                                // value and unit, which needs both children read, so items appear
                                // in document order and complete.
                                backupParameterInfoModel.backupParameterList.Add(backupParameterInfo);

                            }
                        }
                    }


                }
            }
            catch (Exception e)
            {
                //On any exception, return null instead of partially restored data.
                LogUtil.e(logTag, "BackupDwbkpParse() Exception:", e);
                backupParameterInfoModel = null;
            }
            // Returns the filled model, or null when any exception occurred while parsing.
            return backupParameterInfoModel;
        }

        /// <summary>
        /// Builds a SetupXmlData from a setup document: a numeric version, the setup id, ptype and
        /// soft version pattern, and a name and description per language summary. Unlike the other
        /// parsers, an exception is only logged, and whatever had been filled in before it is
        /// returned.
        /// </summary>
        public static SetupXmlData SetupXmlParse(string xmlString)
        {
            // The start and end debug lines are written even when parsing fails, since the catch
            // does not rethrow.
            LogUtil.d(logTag, "SetupXmlParse()  START");
            //Convert the xml list stored as a string into a stream load.
            var stream = ToStream(xmlString);
            //Initialize the setup data to be returned.
            var setupXmlData = new SetupXmlData();
            //Xml.
            try
            {
                //XmlReaderを作る
                var reader = XmlReader.Create(stream);
                // The outer loop skips empty elements and hands a setup element to its own
                // subtree.
                while (reader.Read())
                {
                    //Reject if Element does not exist.
                    if (reader.IsEmptyElement) continue;

                    if (reader.IsStartElement("setup"))
                    {
                        var setup = reader.ReadSubtree();

                        while (setup.Read())
                        {
                            //バージョン
                            if (setup.IsStartElement("version"))
                            {
                                setup.Read();
                                // version must parse as an int. Text such as "1.0" throws, the
                                // catch logs it, and the returned object keeps the version it had
                                // on construction and lacks everything after that point.
                                var version = int.Parse(setup.Value);
                                setupXmlData.version = version;
                            }
                            // These tests are separate ifs rather than an else-if chain; after
                            // version matches, the reader sits on a text node, so setupinfo cannot
                            // match in the same pass.
                            if (setup.IsStartElement("setupinfo"))
                            {
                                var setupinfo = setup.ReadSubtree();
                                while (setupinfo.Read())
                                {
                                    //setupId
                                    if (setupinfo.IsStartElement("setupid"))
                                    {
                                        // setupid is stored as raw text, without ParseXmlText or
                                        // GetXmlValue.
                                        setupinfo.Read();
                                        setupXmlData.setupId = setupinfo.Value;
                                    }
                                    if (setupinfo.IsStartElement("ptype"))
                                    {
                                        setupinfo.Read();
                                        // ptype is stored as inverterId, and softversionptn below
                                        // as softVersion.
                                        setupXmlData.inverterId = setupinfo.Value;
                                    }
                                    //soft
                                    if (setupinfo.IsStartElement("softversionptn"))
                                    {
                                        setupinfo.Read();
                                        setupXmlData.softVersion = setupinfo.Value;
                                    }

                                    //lang
                                    if (setupinfo.IsStartElement("summary"))
                                    {
                                        // Only a summary with attributes is recorded. One without
                                        // attributes gets no entry, and its name and desc children
                                        // are passed over because the setupinfo loop has no branch
                                        // for them.
                                        if (setupinfo.HasAttributes)
                                        {
                                            var name = setupinfo.GetAttribute("lang");
                                            var data = new SetupLangData();
                                            // The entry is added under the lang attribute value
                                            // before its children are read; name and desc are then
                                            // set on data.
                                            setupXmlData.langDataList.Add(name, data);
                                            var langInfo = setupinfo.ReadSubtree();
                                            while (langInfo.Read())
                                            {
                                                if (langInfo.IsStartElement("name"))
                                                {
                                                    langInfo.Read();
                                                    data.name = langInfo.Value;
                                                }

                                                if (langInfo.IsStartElement("desc"))
                                                {
                                                    langInfo.Read();
                                                    data.desc = langInfo.Value;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller receives the partly
                // filled setupXmlData.
                LogUtil.e(logTag, "SetupXmlParse() Exception:", ex);
            }
            LogUtil.d(logTag, "SetupXmlParse()  END");
            return setupXmlData;
        }
        /// <summary>
        /// ReaderValue stringReplace
        /// </summary>
        /// <param name="readerValue">string</param>
        /// <returns></returns>
        private static string GetXmlValue(string readerValue)
        {

            //Remove line breaks from the value.
            string resutlValue = readerValue.Replace("\n", string.Empty);

            // Removes every "\n" from the value, then maps text that is empty or only whitespace
            // to string.Empty. Examples: "AB\nC" becomes "ABC"; "\n    " becomes "    " and then
            // an empty string; inner spaces, as in "A B", are kept.
            if (string.IsNullOrWhiteSpace(resutlValue))
            {
                resutlValue = string.Empty;
            }

            return resutlValue;
        }
    }
}
