/*
 * Holds one water-treatment design (passes with stages and elements, feed water and its ions,
 * units, energy recovery and scaling control settings, and the product and test-condition entries
 * edited for it) and reads and writes it as a file. Saving writes JSON. loadFile first tries a
 * binary stream limited to the types ProjectFileBinder accepts, then falls back to JSON. After a
 * JSON read it normalizes product names and values and merges the project's products and test
 * conditions into the shared product and condition files in the startup folder. defaultSetup fills
 * a fresh instance with three passes and a zeroed ion list, and needs editWaterSourceList filled
 * first.
 */
using System;
using System.Xml.Serialization;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace QPlusLib
{
    /// <summary>
    /// Marked serializable so loadFile's binary branch can rebuild a Project. The JSON paths read
    /// and write its public fields directly.
    /// </summary>
    [Serializable]
    public class Project
    {
        public double RawWaterBlending;
        public QPlusLib.ValueType RawWaterBlendingType;
        /// <summary>
        /// Expands one stage into a flat list with one entry per unit of each element's Length,
        /// each holding that element's ProductNumebr. Example: elements with Length 3 and 2 and
        /// numbers 7 and 9 give [7, 7, 7, 9, 9]. An element with Length 0, as defaultSetup creates,
        /// adds nothing. Indexes outside passList or StageList throw ArgumentOutOfRangeException.
        /// </summary>
        public List<int> getElementTotalCount(int passIndex, int stageIndex)
        {
            List<int> elementList = new List<int>();

            int elementCount = passList[passIndex].StageList[stageIndex].ElementList.Count;
            for (int j = 0; j < elementCount; j++)
            {
                int pcap = passList[passIndex].StageList[stageIndex].ElementList[j].Length;
                for (int i = 0; i < pcap; i++)
                {
                    elementList.Add(passList[passIndex].StageList[stageIndex].ElementList[j].ProductNumebr);
                }
            }
            return elementList;
        }
        public string focusControl = string.Empty;
        /// <summary>
        /// One slot per pass. Every slot stays null until defaultSetup fills all three.
        /// </summary>
        public CPFD[] PFDList = new CPFD[3];
        /// <summary>
        /// defaultSetup appends one entry per pass here.
        /// </summary>
        public List<ProjectExportData> passExportList = new List<ProjectExportData>();
        /// <summary>
        /// Placeholder until loadFile sets it to the path it read.
        /// </summary>
        public string fileName = "NewFile1";
        public CDesignCondition DesignCondition = new CDesignCondition();
        public CFeedWaterSource FeedWaterSource = new CFeedWaterSource();
        public CSystem SystemVariables = new CSystem();
        public bool dataChanged = false;
        /// <summary>
        /// loadFile's collection loop and defaultSetup both work with passes at indexes 0 to 2.
        /// </summary>
        public List<CPass> passList = new List<CPass>();
        public CPlantCapacity plantCapacity = new CPlantCapacity();
        public CEnergyEfficiency energyEfficiency = new CEnergyEfficiency();
        public CEnergyRecoveryDevice ERD = new CEnergyRecoveryDevice();
        public CUnit nowUnit = new CUnit();
        public CScalingControl scalilngControl = new CScalingControl();
        public CBatchCalculation batchCalculation = new CBatchCalculation();
        /// <summary>
        /// loadFile looks up each element's product here by exact name, and the lookup needs a
        /// matching entry.
        /// </summary>
        public List<products> editProductList = new List<products>(); //갱신되응 조회 입력값 저장을 위한 List
        public List<waterSource> editWaterSourceList = new List<waterSource>();
        /// <summary>
        /// loadFile keeps the calling instance's list in the project it returns, instead of the one
        /// stored in the file.
        /// </summary>
        public List<waterType> editWaterTypeList = new List<waterType>();
        public List<editCondition> editConditionList = new List<editCondition>();
        public _Ioncomposition BalancedPPM { get; internal set; }
        public string ProjectName;
        public string ProjectCase;
        public DateTime createDate;
        public string customerName;
        public string designedBy;
        public DateTime updateDate;
        public string programVersion;
        public string madeOSBy;
        public bool Direct;
        
        /// <summary>
        /// Serializes every public field and property with default Json.NET settings, replacing any
        /// existing file at the path.
        /// </summary>
        public void SaveFileJson(string path)
        {
            string jsonStr = JsonConvert.SerializeObject(this);

            File.WriteAllText(path, jsonStr);
        }
        /// <summary>
        /// Saved files are therefore always JSON, and loadFile reads them through its JSON branch
        /// after the binary attempt fails.
        /// </summary>
        public void SaveFile(string path)
        {
            SaveFileJson(path);
        }
        /// <summary>
        /// Returns a new Project read from the path and does not change this instance, apart from
        /// reading its editWaterTypeList. It returns null after showing a message box when the JSON
        /// branch fails. The JSON branch also rewrites the shared condition and product files as a
        /// side effect.
        /// </summary>
        public Project loadFile(string path)
    {
            List <products> beforeProductList = editProductList.ToList() ;
            List<editCondition> beforeConditionList = editConditionList.ToList();

            // Collect the distinct product entries and test conditions that the loaded project's
            // elements actually use. Only these are merged into the shared files.
            List<products> aftereditProductList = new List<products>();
            List<editCondition> aftereditConditionList = new List<editCondition>();


            // Distinct product names and condition strings, in the order first seen across passes,
            // stages and elements.
            List<string> pnameList = new List<string>();
            List<string> conditionnameList = new List<string>();


            // Snapshot of the caller's water types. It is attached to the loaded project in both
            // branches.
            List<waterType> watertypelist = editWaterTypeList.ToList();
            // mode and checkPoint record how far loading got, and both appear in the error
            // message.
            string mode = "0";
            // Opened before the try, so a missing or locked file throws out of loadFile instead of
            // reaching the JSON fallback. FileMode.Open requires the file to exist.
            System.IO.FileStream reader = new System.IO.FileStream(path, System.IO.FileMode.Open);//바이너리 파일 땜에 필요.
            try
            {
                mode = "1";

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // The binder limits which types the stream may name. Any rejected type throws and
                // sends control to the JSON branch.
                formatter.Binder = new ProjectFileBinder();

                mode = "2";
                // A stream holding something other than a Project fails this cast and is also
                // retried as JSON.
                Project binaryProject = (Project)formatter.Deserialize(reader);

                binaryProject.editWaterTypeList = watertypelist;

                mode = "3";

                binaryProject.fileName = path;

                mode = "4";

                // The stream is closed on success here, and on failure inside the catch below.
                reader.Close();
                reader = null;
                return binaryProject;
            }
            catch (Exception)
            {
                string checkPoint = "1";
                try
                {
                    checkPoint = "1.0";
                    // Closing releases the read-write handle so File.ReadAllText can open the same
                    // file. A failure while closing is ignored so the JSON attempt still runs.
                    try
                    {
                        reader.Close();
                    }
                    catch
                    {

                    }
                    checkPoint = "1.1";
                    reader = null;
                    // Fields missing from the JSON keep the values from their field initializers.
                    Project jsonProject = JsonConvert.DeserializeObject<Project>(File.ReadAllText(path));


                    // Strips a fixed prefix from every product name, both in editProductList and
                    // in every element, so the exact-name lookups below compare the names without
                    // it. A null name throws into the outer catch, and loadFile then returns null.
                    for (int i = 0; i < jsonProject.editProductList.Count; i++)
                    {
                        jsonProject.editProductList[i].productsName = jsonProject.editProductList[i].productsName.Replace("SELSALIO ", "");
                    }

                    for (int i = 0; i < jsonProject.passList.Count; i++)
                    {
                        for (int j = 0; j < jsonProject.passList[i].StageList.Count;j++)
                        {
                            for (int k = 0; k < jsonProject.passList[i].StageList[j].ElementList.Count; k++)
                            {
                                jsonProject.passList[i].StageList[j].ElementList[k].ProductName = jsonProject.passList[i].StageList[j].ElementList[k].ProductName.Replace("SELSALIO ", "");
                            }
                        }
                    }



                    // The stored energy total is zeroed on every JSON load.
                    jsonProject.energyEfficiency.TotalEnergy_kwh = 0;

                    // With no energy recovery device chosen, its parameters are reset to the same
                    // defaults defaultSetup uses.
                    if (jsonProject.ERD.type == ERDType.None)
                    {
                        jsonProject.ERD.isobaric_HPDifferential = 13;
                        jsonProject.ERD.isobaric_VolumetricMixing = 6;
                        jsonProject.ERD.isobaric_Leakage = 1;
                        jsonProject.ERD.turboCharger_ExhaustPressure = 14.7;
                        jsonProject.ERD.turboCharger_TurboEfficiency =71 ;
                    }

                    // Renames spacer-suffixed product variants and sets fixed boron rejections.
                    // This runs before the collection loop, so the collected names are the
                    // normalized ones.
                    Product중에변경되어야할제품정보가있으면변경처리(ref jsonProject);// Product중에변경되어야할제품정보가있으면변경처리

                    checkPoint = "1.2";

                    // Passes 0 to 2 are visited with a separate try for each. A missing pass, or a
                    // name with no edit entry, ends collection for that pass only, and names
                    // gathered before the failure stay in the lists.
                    for (int index_pass = 0; index_pass <= 2; index_pass++)
                    {
                        mode = "1.3";
                        try
                        {
                            mode = "3";
                            foreach (CStage stage in jsonProject.passList[index_pass].StageList)
                            {
                                mode = "4";
                                foreach (CProduct product in stage.ElementList)
                                {
                                    Console.WriteLine("product.ProductName(1):" + product.ProductName);

                                    // Empty names, as in defaultSetup's placeholder elements, are
                                    // skipped.
                                    if (product.ProductName != "")
                                    {
                                        mode = "5";
                                        // A count of zero means the name is new, so each name is
                                        // kept once, in first-seen order.
                                        if (pnameList.Where(x => x == product.ProductName).Count() <= 0)
                                        {
                                            mode = "6";
                                            pnameList.Add(product.ProductName);

                                            // The condition comes from the first edit entry with
                                            // that name, and First throws if there is none.
                                            string cstring =  jsonProject.editProductList.Where(x=>x.productsName == product.ProductName).First().testConditionString;

                                            if (conditionnameList.Where(x => x == cstring).Count() <= 0)
                                            {
                                                mode = "7";
                                                conditionnameList.Add(cstring);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                    jsonProject.editWaterTypeList = watertypelist;
                    mode = "8";
                    // The shared product file depends on the active language. The file text must
                    // equal the Chinese label exactly, so any extra whitespace or newline selects
                    // the default file.
                    string path_product = Application.StartupPath + "\\product.bin";
                    string activelng = File.ReadAllText(Application.StartupPath + "\\lang\\default\\default.txt");
                    if (activelng == "中文")
                    {
                        path_product = Application.StartupPath + "\\product - Chinese.bin";

                    }

                    mode = "9";
                    string path_ws = Application.StartupPath + "\\waterSource.bin";
                    string path_cnd = Application.StartupPath + "\\TestCondition.bin";
                    string path_wt = Application.StartupPath + "\\waterType.bin";



                    // Despite the .bin extension, both shared files are read as JSON text. A
                    // missing file throws into the outer catch.
                    List<editCondition> cndlist = JsonConvert.DeserializeObject <List <editCondition>>(File.ReadAllText(path_cnd));
                    List<products> prodlist = JsonConvert.DeserializeObject < List<products>>(File.ReadAllText(path_product));


                    mode = "10";
                    // Resolves each collected name to the project's own edit entry. These are the
                    // same objects held by jsonProject, so later changes to them also show in the
                    // returned project.
                    foreach (string pname in pnameList)
                    {
                        Console.WriteLine("pname:" + pname);
                        if (aftereditProductList.Where(x => (x.productsName == pname)).Count() <= 0)
                        {
                            Console.WriteLine("pname(1):" + pname);
                            aftereditProductList.Add(jsonProject.editProductList.Where(x => (x.productsName == pname)).First());
                            Console.WriteLine("pname(2):" + pname);
                        }
                    }
                    mode = "11";
                    // Each collected condition name must exist in the project's editConditionList,
                    // otherwise First throws into the outer catch.
                    foreach (string conditionname in conditionnameList)
                    {
                        if (aftereditConditionList.Where(x => (x.Name == conditionname)).Count() <= 0)
                        {
                            aftereditConditionList.Add(jsonProject.editConditionList.Where(x => (x.Name == conditionname)).First());
                        }
                    }


                    mode = "12";

                    // For each used condition, the first shared entry with the same Name is
                    // removed, then the first with the same No, then the project's version is
                    // appended. An empty catch covers the case where no entry matches. Example:
                    // shared [A#1, B#2] merged with the project's A#2 removes A#1 by name and B#2
                    // by number, leaving [A#2].
                    foreach (editCondition condition in aftereditConditionList)
                    {
                        try
                        {
                            cndlist.Remove(cndlist.Where(x=> x.Name == condition.Name).First ());
                        }
                        catch { }
                        try
                        {
                            cndlist.Remove(cndlist.Where(x => x.No == condition.No).First());
                        }
                        catch { }

                        cndlist.Add(condition);
                    }
                    mode = "13";
                    // The condition file is written before the product merge, so a later failure
                    // leaves it already updated.
                    string contents = JsonConvert.SerializeObject(cndlist);
                    File.WriteAllText(path_cnd, contents);

                    // Merges each used product into the shared list, replacing any shared entry
                    // with the same name.
                    foreach(products p in aftereditProductList)
                    {
                        // prevno holds the number of the replaced shared entry, or -1 when the
                        // name is new.
                        int prevno = -1;
                        try
                        {
                           
                            if(prodlist.Where(x => x.productsName == p.productsName).Count() > 0)
                            {
                                prevno = prodlist.Where(x => x.productsName == p.productsName).First().No;

                            }
                            
                            // With no same-named entry, First throws and the empty catch skips the
                            // removal.
                            prodlist.Remove(prodlist.Where(x=> x.productsName == p.productsName).First());

                        }
                        catch
                        {

                        }

                        try
                        {
                            // A number clash with another shared entry moves the product to one
                            // past the highest number. Example: shared [Y#2] and a new Z#2 give Z
                            // the number 3. The Where check guarantees Max never runs on an empty
                            // list.
                            if (prodlist.Where(x => x.No == p.No).Count() > 0)
                            {
                                int newNo = prodlist.Max(x => x.No);
                                p.No = newNo + 1;
                            }

                            // A product that replaced a same-named entry takes back that entry's
                            // number, so existing numbers stay stable. Example: shared [X#1, Y#2]
                            // with the project's X#2 first becomes 3, then 1. Only replaced
                            // products get the fixed rejection and flow overrides below, matched
                            // after trimming and upper-casing.
                            if (prevno != -1)
                            {
                                p.No = prevno;
                                if (p.productsName.Trim().ToUpper() == "BW 400 R G2" || p.productsName.Trim().ToUpper() == "BW 440 R G2")
                                {
                                    p.rejection = 99.8f;
                                }

                                if (p.productsName.Trim().ToUpper() == "MAXRO R")
                                {
                                    p.rejection = 99.8f;
                                }

                                if (p.productsName.Trim().ToUpper() == "BW MOST")
                                {
                                    p.rejection = 98.5f;
                                }
                                if (p.productsName.Trim().ToUpper() == "BW MOST+")
                                {
                                    p.rejection = 98.5f;
                                }

                                if (p.productsName.Trim().ToUpper() == "BW 400 UES")
                                {
                                    p.gpd = 11500;
                                }
                                
                                if (p.productsName.Trim().ToUpper() == "NF 400")
                                {
                                    p.gpd = 10500;
                                }
                                
                                if (p.productsName.Trim().ToUpper() == "BW 440 UES")
                                {
                                    p.gpd = 12650;
                                }

                                if (p.productsName.Trim().ToUpper() == "BW 440 ES")
                                {
                                    p.gpd = 11550;
                                }

                                if (p.productsName.Trim().ToUpper() == "BW 440 R")
                                {
                                    p.gpd = 11550;
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Appending puts merged products at the end of the shared list.
                        prodlist.Add(p);
                    }
                    mode = "14";

                    contents = JsonConvert.SerializeObject(prodlist);

                    checkPoint = "6";
                    // Overwrites the shared product file for the active language with the merged
                    // list.
                    File.WriteAllText(path_product, contents);


                    List<string> productlist = new List<string>();
                    foreach (CStage stage in jsonProject.passList[0].StageList)
                    {
                        foreach (CProduct element in stage.ElementList)
                        {
                            productlist.Add(element.ProductName + "/" + element.ProductNumebr);
                        }
                    }

                    // The returned project remembers where it was read from.
                    jsonProject.fileName = path;



                    return jsonProject;
                }
                catch (Exception ex)
                {
                    // The failure message combines checkPoint and mode to show the last step
                    // reached. The caller then receives null.
                    MessageBox.Show("loadFile2(" + checkPoint + "-" + mode + "):" + ex.Message);
                }

                return null;
            }
        }
        /////////////////////////////////////////////////////////////////////////////////////////////
        //Product 중에 변경되어야할 제품정보가 있으면 변경처리
        /////////////////////////////////////////////////////////////////////////////////////////////

        private void Product중에변경되어야할제품정보가있으면변경처리(ref Project project)
        {
            List<products> newProductlist = new List<products>();

            // A name with the spacer suffix is folded onto its base name, and both forms get
            // feedSpacer 34. The boron table that follows then sets a fixed rejection for listed
            // names.
            for (int i = 0; i < project.editProductList.Count; i++)
            {

                ///////////////////////////////////////////////////////////////////////////////////////////////////////
                ///Desal -> Seawater 로 변경처리
                ///////////////////////////////////////////////////////////////////////////////////////////////////////

                if (project.editProductList[i].productsName == "SW 400 SR" ||
                    project.editProductList[i].productsName == "SW 400 SR 34mil")
                {
                    project.editProductList[i].productsName = "SW 400 SR";
                    project.editProductList[i].feedSpacer = 34;
                }

                if (project.editProductList[i].productsName == "SW 400 GR" ||
                    project.editProductList[i].productsName == "SW 400 GR 34mil")
                {
                    project.editProductList[i].productsName = "SW 400 GR";
                    project.editProductList[i].feedSpacer = 34;
                }
                if (project.editProductList[i].productsName == "SW 400 R" ||
                    project.editProductList[i].productsName == "SW 400 R 34mil")
                {
                    project.editProductList[i].productsName = "SW 400 R";
                    project.editProductList[i].feedSpacer = 34;
                }

                if (project.editProductList[i].productsName == "SW 400 ES" ||
                    project.editProductList[i].productsName == "SW 400 ES 34mil")
                {
                    project.editProductList[i].productsName = "SW 400 ES";
                    project.editProductList[i].feedSpacer = 34;
                }


                if (project.editProductList[i].productsName == "BW 400 R G2")
                { project.editProductList[i].boronRejection = 72.5f; }
                if (project.editProductList[i].productsName == "MaxRO R")
                { project.editProductList[i].boronRejection = 72.5f; }
                if (project.editProductList[i].productsName == "BW 440 R G2")
                { project.editProductList[i].boronRejection = 72.5f; }
                if (project.editProductList[i].productsName == "BW 400 R Dura")
                { project.editProductList[i].boronRejection = 72.5f; }
                if (project.editProductList[i].productsName == "BW 440 R Dura")
                { project.editProductList[i].boronRejection = 72.5f; }
                if (project.editProductList[i].productsName == "BW 400 R")
                { project.editProductList[i].boronRejection = 70f; }
                if (project.editProductList[i].productsName == "BW 440 R")
                { project.editProductList[i].boronRejection = 70f; }
                if (project.editProductList[i].productsName == "BW 400 AFR G2")
                { project.editProductList[i].boronRejection = 72.5f; }
                if (project.editProductList[i].productsName == "BW 400 AFR")
                { project.editProductList[i].boronRejection = 72.5f; }
                if (project.editProductList[i].productsName == "BW 400 AFR C")
                { project.editProductList[i].boronRejection = 72.5f; }
                if (project.editProductList[i].productsName == "BW 400 ES")
                { project.editProductList[i].boronRejection = 55f; }
                if (project.editProductList[i].productsName == "BW 440 ES")
                { project.editProductList[i].boronRejection = 55f; }
                if (project.editProductList[i].productsName == "BW 400 UES")
                { project.editProductList[i].boronRejection = 38f; }
                if (project.editProductList[i].productsName == "NF 400")
                { project.editProductList[i].boronRejection = 38f; }
                if (project.editProductList[i].productsName == "BW 440 UES")
                { project.editProductList[i].boronRejection = 38f; }
                if (project.editProductList[i].productsName == "BW 4040 R")
                { project.editProductList[i].boronRejection = 70f; }
                if (project.editProductList[i].productsName == "BW 4040 ES")
                { project.editProductList[i].boronRejection = 55f; }
                if (project.editProductList[i].productsName == "BW 4040 UES")
                { project.editProductList[i].boronRejection = 38f; }
            }

            // Applies the same rename and boron rules to the element fields
            // FeedSpacerThickness_mils and BoronRejection_percent. This loop follows the actual
            // pass count instead of a fixed three.
            for (int p = 0; p < project.passList.Count; p++)
            {
                for (int s = 0; s < project.passList[p].StageList.Count; s++)
                {
                    for (int e = 0; e < project.passList[p].StageList[s].ElementList.Count; e++)
                    {

                        ///////////////////////////////////////////////////////////////////////////////////////////////////////
                        ///Desal -> Seawater 로 변경처리
                        ///////////////////////////////////////////////////////////////////////////////////////////////////////

                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "SW 400 SR" ||
                            project.passList[p].StageList[s].ElementList[e].ProductName == "SW 400 SR 34mil")
                        {
                            project.passList[p].StageList[s].ElementList[e].ProductName = "SW 400 SR";
                            project.passList[p].StageList[s].ElementList[e].FeedSpacerThickness_mils = 34;
                        }

                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "SW 400 GR" ||
                            project.passList[p].StageList[s].ElementList[e].ProductName == "SW 400 GR 34mil")
                        {
                            project.passList[p].StageList[s].ElementList[e].ProductName = "SW 400 GR";
                            project.passList[p].StageList[s].ElementList[e].FeedSpacerThickness_mils = 34;
                        }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "SW 400 R" ||
                            project.passList[p].StageList[s].ElementList[e].ProductName == "SW 400 R 34mil")
                        {
                            project.passList[p].StageList[s].ElementList[e].ProductName = "SW 400 R";
                            project.passList[p].StageList[s].ElementList[e].FeedSpacerThickness_mils = 34;
                        }

                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "SW 400 ES" ||
                            project.passList[p].StageList[s].ElementList[e].ProductName == "SW 400 ES 34mil")
                        {
                            project.passList[p].StageList[s].ElementList[e].ProductName = "SW 400 ES";
                            project.passList[p].StageList[s].ElementList[e].FeedSpacerThickness_mils = 34;
                        }



                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 400 R G2")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 72.5; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "MaxRO R")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 72.5; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 440 R G2")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 72.5; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 400 R Dura")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 72.5; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 440 R Dura")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 72.5; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 400 R")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 70; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 440 R")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 70; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 400 AFR G2")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 72.5; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 400 AFR")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 72.5; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 400 AFR C")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 72.5; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 400 ES")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 55; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 440 ES")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 55; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 400 UES")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 38; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "NF 400")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 38; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 440 UES")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 38; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 4040 R")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 70; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 4040 ES")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 55; }
                        if (project.passList[p].StageList[s].ElementList[e].ProductName == "BW 4040 UES")
                        { project.passList[p].StageList[s].ElementList[e].BoronRejection_percent = 38; }
                    }
                }
            }

        }

        /// <summary>
        /// Writes the project as XML produced by XMLSerializerControl, converted to base64 text by
        /// CAES.encryptFromStringToBse64. Neither branch of loadFile reads this format.
        /// </summary>
        public void SaveAesStrXmlToFile(string path)
        {
            XMLSerializerControl xMLSerializerControl = new XMLSerializerControl();
            string xmlData = xMLSerializerControl.SerializeObject<Project>(this);
            string enData = CAES.encryptFromStringToBse64(xmlData);
            File.WriteAllText(path, enData);
        }
        /// <summary>
        /// Clones through a JSON round trip, so only members Json.NET serializes are copied, and
        /// the result holds no references into the original.
        /// </summary>
        public static T DeepCopy<T>(T other)
        {
            using (var ms = new MemoryStream())
            {
                 string jsonStr = JsonConvert.SerializeObject(other);

                return JsonConvert.DeserializeObject<T>(jsonStr);
            }
        }


        /// <summary>
        /// Resets this instance to a starting design. Any exception ends the setup early and is
        /// discarded, leaving the steps before it applied. The water source lookup near the end
        /// needs editWaterSourceList to hold the named source first.
        /// </summary>
        public void defaultSetup()
        {
            string m = string.Empty; //에러 추적용

            DesignCondition.useFeed = false;
            DesignCondition.usePermeate = false;
            DesignCondition.usePermeate2 = false;
            DesignCondition.usePermeate3 = false;
            DesignCondition.useConcentrate = false;
            DesignCondition.useConcentrate2 = false;
            DesignCondition.useConcentrate3 = false;
            DesignCondition.useConcentrate = false;
            DesignCondition.useConcentrate2 = false;
            DesignCondition.useConcentrate3 = false;
           
            createDate = DateTime.Now;
            customerName = string.Empty;
            programVersion = "V3.1.0.4";

            try
            {

                // The defaults use metric units: cubic metres per hour, bar, Celsius and litres
                // per square metre per hour.
                nowUnit.Flow = FlowType.m3PerHour;
                nowUnit.Pressure = PressureType.bar;
                nowUnit.temperature = TempType.C;
                nowUnit.Flux = FluxType.LitersPerSquareMeterHour;

                //pass 1
                CPass pass1 = new CPass();
                //pass 2
                CPass pass2 = new CPass();
                //pass 3

                CPass pass3 = new CPass();

                // Exactly three passes are created, and only the first is enabled.
                passList.Clear();
                passList.Add(pass1);
                passList.Add(pass2);
                passList.Add(pass3);

                pass1.usePass = true;
                pass2.usePass = false;
                pass3.usePass = false;
                passExportList.Add(new ProjectExportData());
                passExportList.Add(new ProjectExportData());
                passExportList.Add(new ProjectExportData());

                #region XX-01
                //////////////////////////////////////////////////////////////////////////////////
                //Pass 1	Element Info
                //////////////////////////////////////////////////////////////////////////////////
                pass1.FlowLossPerYear = 5;
                pass1.SaltPassageIncreasePerYear = 5;
                pass1.MembraneAge = 0;
                pass1.SafetyFactor = 1;
                pass1.PermeateFlow = 0;
                pass1.FeedFlow = 0;
                pass1.ConcentrateFlow = 0;
                pass1.Recovery = 0;
                // Chemicals, recirculation and permeate split objects are created for all three
                // passes in pass 1's section, because the pass 2 and pass 3 sections below write
                // into them without creating them.
                pass1.Chemical = new CChemical();

                pass2.Chemical = new CChemical();
                pass3.Chemical = new CChemical();
                pass1.Chemical.useChemical = false;
                pass2.Chemical.useChemical = false;
                pass3.Chemical.useChemical = false;

                //////////////////////////////////////////////////////////////////////////////////
                //Pass 1 Recirculation
                //////////////////////////////////////////////////////////////////////////////////
                pass1.RecirculationInfo = new CRecirculation();
                pass2.RecirculationInfo = new CRecirculation();
                pass3.RecirculationInfo = new CRecirculation();

                pass1.RecirculationInfo.UseRecirculation = false;
                pass1.RecirculationInfo.Permeate = 0;
                pass1.RecirculationInfo.PermeateValueType = ValueType.percent;
                pass1.RecirculationInfo.Concentrate = 0;
                pass1.RecirculationInfo.ConcentrateValueType = ValueType.GallonsPerDay;

                //////////////////////////////////////////////////////////////////////////////////
                //Pass 1 Permeate Splitting
                //////////////////////////////////////////////////////////////////////////////////
                pass1.PermeateSplitInfo = new CPermeateSplit();
                pass2.PermeateSplitInfo = new CPermeateSplit();
                pass3.PermeateSplitInfo = new CPermeateSplit();
                pass1.PermeateSplitInfo.UsePermeateSplit = false;
                pass1.PermeateSplitInfo.Simple = 0;
                pass1.PermeateSplitInfo.SimpleValueType = ValueType.GallonsPerDay;
                pass1.PermeateSplitInfo.Partial = 0;
                pass1.PermeateSplitInfo.PartialValueType = ValueType.percent;
                #endregion
                #region XX-02
                //////////////////////////////////////////////////////////////////////////////////
                //Pass 2	Element Info
                //////////////////////////////////////////////////////////////////////////////////
                pass2.FlowLossPerYear = 5;
                pass2.SaltPassageIncreasePerYear = 5;
                pass2.MembraneAge = 0;
                pass2.FoulingFactor = 0;
                pass2.SafetyFactor = 1;
                pass2.PermeateFlow = 0;
                pass2.Recovery = 0;
                //////////////////////////////////////////////////////////////////////////////////
                //Pass 2 Recirculation
                //////////////////////////////////////////////////////////////////////////////////
                pass2.RecirculationInfo.UseRecirculation = false;
                pass2.RecirculationInfo.Permeate = 0;
                pass2.RecirculationInfo.PermeateValueType = ValueType.percent;
                pass2.RecirculationInfo.Concentrate = 0;
                pass2.RecirculationInfo.ConcentrateValueType = ValueType.GallonsPerDay;

                //////////////////////////////////////////////////////////////////////////////////
                //Pass 2 Permeate Splitting
                //////////////////////////////////////////////////////////////////////////////////
                pass2.PermeateSplitInfo.UsePermeateSplit = false;
                pass2.PermeateSplitInfo.Simple = 0;
                pass2.PermeateSplitInfo.SimpleValueType = ValueType.GallonsPerDay;
                pass2.PermeateSplitInfo.Partial = 0;
                pass2.PermeateSplitInfo.PartialValueType = ValueType.percent;
                #endregion
                #region XX-03
                //////////////////////////////////////////////////////////////////////////////////
                //Pass 3 Element Info
                //////////////////////////////////////////////////////////////////////////////////
                pass3.FlowLossPerYear = 5;
                pass3.SaltPassageIncreasePerYear = 5;
                pass3.MembraneAge = 0;
                pass3.FoulingFactor = 0;
                pass3.SafetyFactor = 1;
                pass3.PermeateFlow = 0;
                pass3.Recovery = 0;
                //////////////////////////////////////////////////////////////////////////////////
                //Pass 3 Recirculation
                //////////////////////////////////////////////////////////////////////////////////
                pass3.RecirculationInfo.UseRecirculation = false;
                pass3.RecirculationInfo.Permeate = 0;
                pass3.RecirculationInfo.PermeateValueType = ValueType.percent;
                pass3.RecirculationInfo.Concentrate = 0;
                pass3.RecirculationInfo.ConcentrateValueType = ValueType.GallonsPerDay;

                //////////////////////////////////////////////////////////////////////////////////
                //Pass 3 Permeate Splitting
                //////////////////////////////////////////////////////////////////////////////////
                pass3.PermeateSplitInfo.UsePermeateSplit = false;
                pass3.PermeateSplitInfo.Simple = 0;
                pass3.PermeateSplitInfo.SimpleValueType = ValueType.GallonsPerDay;
                pass3.PermeateSplitInfo.Partial = 0;
                pass3.PermeateSplitInfo.PartialValueType = ValueType.percent;

                #endregion
                #region XX-04

                // Feed water starts at pH 8 and 25 degrees with zero dissolved solids, charge
                // balance over all ions and no specified ions.
                DesignCondition.ph = 8; //XX-04.1
                DesignCondition.temperature = 25;
                FeedWaterSource.TotalDissolvedSolid = 0;
                FeedWaterSource.TotalOsmoticPressure = 0;
                FeedWaterSource.ChargeBalance = ChargeBalanceType.AllIons;
                FeedWaterSource.SpecifiedIons_Calcium = false;
                FeedWaterSource.SpecifiedIons_Chloride = false;
                FeedWaterSource.SpecifiedIons_Magnesium = false;
                FeedWaterSource.SpecifiedIons_Sodium = false;
                FeedWaterSource.SpecifiedIons_Sulfate = false;
                FeedWaterSource.WaterSource.FlowLoss = 5;

                // This name and these values are replaced when the looked-up water source is
                // assigned near the end.
                FeedWaterSource.WaterSource.Name = "RO Permeate (SDI<1)"; FeedWaterSource.WaterSource.SaltPassageIncrease = 5;
                FeedWaterSource.WaterSource.SDI = 5;
                #endregion

                //////////////////////////////////////////////////////////////////////////////////
                //Cation 충전 
                //////////////////////////////////////////////////////////////////////////////////
                CFeedWaterIon ion = new CFeedWaterIon();

                #region Ion-NH4
                // Each ion is a new object that is both appended to IonList and stored in its own
                // named property, so the two refer to the same object. IonList is appended to, not
                // cleared, and ends in the order cations, anions, then neutral species.
                ion.ionType = IonType.NH4;
                ion.Name = "Ammonium (NH4)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;


                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.NH4 = ion;
                #endregion
                #region Ion-Na
                ion = new CFeedWaterIon();
                //Na
                ion.ionType = IonType.Na;
                ion.Name = "Sodium (Na)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 12554.82;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.Na = ion;
                #endregion
                #region Ion-K
                ion = new CFeedWaterIon();
                //K
                ion.ionType = IonType.K;
                ion.Name = "Potassium (K)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.K = ion;
                #endregion
                #region Ion-Mg
                ion = new CFeedWaterIon();
                //Mg
                ion.ionType = IonType.Mg;
                ion.Name = "Magnesium (Mg)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.Mg = ion;
                #endregion
                #region Ion-Ca
                ion = new CFeedWaterIon();
                //Ca
                ion.ionType = IonType.Ca;
                ion.Name = "Calcium (Ca)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.Ca = ion;
                #endregion
                #region Ion-Sr
                ion = new CFeedWaterIon();
                //Sr
                ion.ionType = IonType.Sr;
                ion.Name = "Strontium (Sr)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;
                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.Sr = ion;
                #endregion
                #region Ion-Ba
                ion = new CFeedWaterIon();
                //Ba
                ion.ionType = IonType.Ba;
                ion.Name = "Barium (Ba)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;
                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.Ba = ion;
                #endregion

                //////////////////////////////////////////////////////////////////////////////////
                //Anion 충전 
                //////////////////////////////////////////////////////////////////////////////////
                #region Ion-F
                ion = new CFeedWaterIon();
                //F
                ion.ionType = IonType.F;
                ion.Name = "Fluoride (F)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.F = ion;
                #endregion
                #region Ion-Cl
                ion = new CFeedWaterIon();
                //Cl
                ion.ionType = IonType.Cl;
                ion.Name = "Chloride (Cl)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.Cl = ion;
                #endregion
                #region Ion-SO4
                ion = new CFeedWaterIon();
                //SO4
                ion.ionType = IonType.SO4;
                ion.Name = "Sulfate (SO4)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.SO4 = ion;
                #endregion
                #region Ion-NO3
                ion = new CFeedWaterIon();
                //NO3
                ion.ionType = IonType.NO3;
                ion.Name = "Nitrate (NO3)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.NO3 = ion;
                #endregion
                #region Ion-CO3
                ion = new CFeedWaterIon();
                //CO3
                ion.ionType = IonType.CO3;
                ion.Name = "Carbonate (CO3)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;
                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.CO3 = ion;
                #endregion
                #region Ion-HCO3
                ion = new CFeedWaterIon();
                //HCO3
                ion.ionType = IonType.HCO3;
                ion.Name = "Bicarbonate (HCO3)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.HCO3 = ion;
                #endregion
                #region Ion-B
                ion = new CFeedWaterIon();
                //B
                ion.ionType = IonType.B;
                ion.Name = "Boron (B)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.B = ion;
                #endregion
                #region Ion-Br
                ion = new CFeedWaterIon();
                //Br
                ion.ionType = IonType.Br;
                ion.Name = "Bromide (Br)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.Br = ion;
                #endregion
                #region Ion-SiO2
                ion = new CFeedWaterIon();
                //SiO2
                ion.ionType = IonType.SiO2;
                ion.Name = "Silica (SiO2)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.SiO2 = ion;
                #endregion
                #region Ion-CO2
                ion = new CFeedWaterIon();
                //CO2
                ion.ionType = IonType.CO2;
                ion.Name = "Carbon Dioxide (CO2)";
                ion.ppm = 0;
                ion.ppmAsCACo3 = 0;
                ion.BalancedPPM = 0;

                FeedWaterSource.WaterType.IonList.Add(ion);
                FeedWaterSource.WaterType.CO2 = ion;
                #endregion

                m = "5";


                // Each of these loops runs once, giving each pass one stage with one vessel and
                // one element with an empty name and Length 0. loadFile's collection skips such
                // elements, and getElementTotalCount returns an empty list for them.
                for (int i = 0; i < 1; i++)
                {
                    CStage stg = new CStage();
                    stg.NumberOfVessels = 1;
                    for (int j = 0; j < 1; j++)
                    {
                        CProduct pro = new CProduct();
                        pro.ProductName = string.Empty;
                        pro.Length = 0;

                        stg.ElementList.Add(pro);
                    }
                    pass1.StageList.Add(stg);
                }


                ////////////////////////////////////////////////////////////////////////////////
                // System Design 2 Pass Stage and Element Info
                /////////////////////////////////////////////////////////////////////////////////
                m = "6";
                for (int i = 0; i < 1; i++)
                {
                    CStage stg = new CStage();
                    stg.NumberOfVessels = 1;
                    for (int j = 0; j < 1; j++)
                    {
                        CProduct pro = new CProduct();
                        pro.ProductName = "";
                        pro.Length = 0;

                        stg.ElementList.Add(pro);
                    }
                    pass2.StageList.Add(stg);
                }

                ////////////////////////////////////////////////////////////////////////////////
                // System Design 3 Pass Stage and Element Info
                /////////////////////////////////////////////////////////////////////////////////
                m = "7";
                #region XX-03
                for (int i = 0; i < 1; i++)
                {
                    CStage stg = new CStage();
                    stg.NumberOfVessels = 1;
                    for (int j = 0; j < 1; j++)
                    {
                        CProduct pro = new CProduct();
                        pro.ProductName = "";
                        pro.Length = 0;

                        stg.ElementList.Add(pro);
                    }
                    pass3.StageList.Add(stg);
                }

                #endregion

                #region XX-05

                m = "8";

                ////////////////////////////////////////////////////////////////////////////////
                // System Design Recovery Information
                /////////////////////////////////////////////////////////////////////////////////
                plantCapacity.FinalProductFlowRate = 0;
                plantCapacity.OverallSystemRecovery = 0;

                ////////////////////////////////////////////////////////////////////////////////
                // Energy Efficiency Information
                /////////////////////////////////////////////////////////////////////////////////
                energyEfficiency.PumpEfficiency = 80;

                ////////////////////////////////////////////////////////////////////////////////
                // Energy Recovery Device Information
                /////////////////////////////////////////////////////////////////////////////////
                ERD.type = ERDType.None;
                ERD.isobaric_HPDifferential = 13;
                ERD.isobaric_VolumetricMixing = 6;
                ERD.isobaric_Leakage = 1;
                ERD.turboCharger_ExhaustPressure = 14.7;
                ERD.turboCharger_TurboEfficiency = 71;

                #endregion


                ///////////////////////////////////////////////////////////////////////////////
                // Scaling Control Information
                ////////////////////////////////////////////////////////////////////////////////
                m = "9";

                #region XX-06

                // Scaling control starts with zero targets and NaOH as the pH chemical.
                scalilngControl.DesignSystemInformation.FeedFlow = 0;
                scalilngControl.DesignSystemInformation.Recovery = 0;
                scalilngControl.DesignSystemInformation.ConcentrateFlow = 0;
                scalilngControl.pH_targetpH = 0;
                scalilngControl.pH_TargetSDI = 0;
                scalilngControl.pH_Chemical = ChemicalType.NaOH;
                scalilngControl.soft_CaLeakage_ppm = 0;
                scalilngControl.soft_MgLeakage_ppm = 0;
                scalilngControl.de_OutletCO2_mgl = 0;

                #endregion
                #region XX-07

                m = "10";
                // Every PFD slot is filled before the water source lookup, so they exist even if
                // that lookup fails.
                CPFD PFD1 = new CPFD();
                CPFD PFD2 = new CPFD();
                CPFD PFD3 = new CPFD();
                PFDList[0] = PFD1;
                PFDList[1] = PFD2;
                PFDList[2] = PFD3;
                // Exact-name lookup. First throws when the source is missing, which ends setup
                // through the catch and leaves the feed source and pass 1 unchanged.
                waterSource ws2 = editWaterSourceList.Where(x => x.Name == "Seawater-Open Intake (SDI<5)").First();
                waterSource wsold = FeedWaterSource.WaterSource;

                FeedWaterSource.WaterSource = ws2;
                // Pass 1 takes its yearly flow loss and salt passage increase from the selected
                // water source, so the two stay consistent.
                passList[0].FlowLossPerYear = ws2.FlowLoss;
                passList[0].SaltPassageIncreasePerYear = ws2.SaltPassageIncrease;
               
                #endregion


            }
            catch (Exception ex)
            {
  

            }
        }
    }

    /// <summary>
    /// Lets a binary project file name only the types a project holds: this library's own types
    /// and the framework types they use (primitives, strings, dates, lists, arrays, hashtables).
    /// Any other type stops the read, and loadFile then tries the file as JSON.
    /// </summary>
    sealed class ProjectFileBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Resolves the name against only two assemblies: the core library and this library. The
        /// resolver returns null for any other assembly, so Type.GetType returns null, and the
        /// throw below stops the read. Type arguments nested in generic names go through the same
        /// resolver.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, name => name.Name == "mscorlib" ? typeof(object).Assembly : name.Name == typeof(Project).Assembly.GetName().Name ? typeof(Project).Assembly : null, null);
            if (type == null || !isProjectType(type))
                throw new System.Runtime.Serialization.SerializationException("A project file cannot hold " + typeName);
            return type;
        }

        /// <summary>
        /// Checks the type recursively, so arrays and lists pass only if their element types do.
        /// Example: List&lt;CPass&gt;[] reduces to List&lt;CPass&gt;, then to CPass from this
        /// library, and is accepted. Any generic other than List&lt;T&gt;, such as Dictionary or
        /// Nullable&lt;int&gt;, is rejected, and so is decimal, which is not a primitive. Enums
        /// defined in this library pass the assembly check.
        /// </summary>
        static bool isProjectType(Type type)
        {
            if (type.IsArray)
                return isProjectType(type.GetElementType());
            if (type.IsGenericType)
                return type.GetGenericTypeDefinition() == typeof(List<>) && isProjectType(type.GetGenericArguments()[0]);
            return type.Assembly == typeof(Project).Assembly || type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(System.Collections.Hashtable);
        }
    }
}
