/*
 * Entry point that turns command-line arguments into one of three outcomes: recording a fresh temp
 * file path in the user's registry hive, running a file command (send, open, mail, options,
 * license or the print dialog), or forwarding a spooled print file. Main scans the arguments into
 * static flags, SID, PrinterName and the executingPrinter route. The registry helpers then read
 * and write values under SID\Software\CTPW Data\<printer name>. The print path reads the spool
 * file name, a title and an INI of printer properties, sends route-specific command strings and
 * the file through Helper, and deletes the file. Licensing is checked through a DLL loaded by
 * reflection before any command or print is sent, except the license command.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Ini;
using printManagement.Properties;
using System.Reflection;
using System.IO;


namespace printManagement
{
    static class Program
    {
        /// <summary>
        /// Set by /automation; together with an empty SID it decides whether Main forwards a print
        /// instead of only recording a temp path.
        /// </summary>
        public static bool isAutomation = false;
        /// <summary>
        /// Sent as the data of the first message on the default route.
        /// </summary>
        public const string DEFAULTPRINTER="default";
        /// <summary>
        /// Compared with each lowered argument; a match sets isPrintAdobe.
        /// </summary>
        public const string DIALOGPRINTER = "printdialog";
        public const string PDFPrinter = "";

        /// <summary>
        /// Each flag is set by its own argument, and more than one may be set.
        /// handleRemainingCases acts only on the first set flag in its own order.
        /// </summary>
        public static bool isDefault = false, isSend = false, isPrintAdobe = false, isMail=false, isOpen=false, isOptions = false, isLicense = false;
        /// <summary>
        /// File path for the send, open, mail and print-dialog commands, always taken from args[1].
        /// </summary>
        public static string argLoc = "";
        /// <summary>
        /// SID whose HKEY_USERS hive holds the CTPW Data key; stays empty when no argument
        /// qualifies.
        /// </summary>
        public static string SID = "";

        public static string TMPFolder = "";

        public static string APPDATAFolderLocal="";
        public static string APPDATAFolderRoaming = "";

        /// <summary>
        /// File name sent with the data: the registry title, normalized, with .pdf or .txt
        /// appended.
        /// </summary>
        public static string printTitle = null;
        /// <summary>
        /// Full path of the spooled file, filled by getTempName from the Filename registry value.
        /// </summary>
        public static string printPDFName = null;


        /// <summary>
        /// Set from the argument after a SID, from one of three fixed names, or from an argument
        /// listed in printers.txt. It names the registry subkey and is sent on the user-defined and
        /// text routes.
        /// </summary>
        public static string PrinterName = "";
        /// <summary>
        /// Text after the first nine characters of a passwordx argument; appended to the
        /// print-dialog command.
        /// </summary>
        public static string Password = "";

        /// <summary>
        /// Route chosen for a print job; the last argument that matches a fixed name or a
        /// printers.txt entry wins.
        /// </summary>
        public enum Printer
        {
                DEFAULTPRINTER,
                DIALOG, 
                PDF,
                UserDefined,
                TEXT
        }

        private static Printer executingPrinter;

        [STAThread]
        static void Main(string[] args)
        {         
            // UserDefined stays the route when no argument selects another.
            executingPrinter = Printer.UserDefined;

            if (args.Length >= 1)
            {
                bool printerNameFollows=false;

                try
                {
                    // Every argument goes through every test below, so one argument can set
                    // several fields, and a later match overrides an earlier one.
                    foreach (string param in args)
                    {
                        // Takes the argument after a SID-like one as the printer name; this runs
                        // before that argument's own tests, which still apply to it.
                        if (printerNameFollows == true)
                        {
                            printerNameFollows = false;
                            PrinterName = param;
                        }
                        if (param.Length > 1)
                        {

                            // An argument starting with "S-" and longer than 20 characters counts
                            // as a SID here, so the next argument becomes the printer name.
                            if (param.Substring(0, 2) == "S-")
                            {
                                if (param.Length > 20)
                                {
                                    printerNameFollows = true;

                                }
                            }
                        }

                        // printers.txt is opened again for each argument, and the argument itself
                        // is the key looked up in the Printers section; the value picks the route.
                        // An unlisted argument yields an empty string and matches none of the
                        // cases below.
                        string printersFile = installdir("printers.txt");

                        IniFile printersIni = new IniFile(printersFile);
                        string mappedPrinter = printersIni.IniReadValue("Printers", param);

                        // Lowering the argument before CompareTo == 0 makes each command an exact,
                        // case-insensitive match: "Send" sets isSend but "sendx" does not.
                        if (param.ToLower().CompareTo("/automation") == 0)  
                            isAutomation = true;                        

                        // These fixed names set both the route and PrinterName; if an argument
                        // matches one and also has a printers.txt entry, the later test wins.
                        if (param.ToLower().CompareTo("tsprint default") == 0)
                        {
                            executingPrinter = Printer.DEFAULTPRINTER;
                            PrinterName = "TSPrint Default";
                        }
                       
                        if (param.ToLower().CompareTo("tsprint printer") == 0)
                        {
                            executingPrinter = Printer.DIALOG;
                            PrinterName = "TSPrint Printer";
                        }

                        if (param.ToLower().CompareTo("tsprint pdf") == 0)
                        {
                            executingPrinter = Printer.PDF;
                            PrinterName = "TSPrint PDF";
                        }

                        // A mapped printer keeps its own name in PrinterName, which is also the
                        // name of its registry subkey.
                        if (mappedPrinter == "TSPrint Default")
                        {
                            executingPrinter = Printer.DEFAULTPRINTER;
                            PrinterName = param;
                        }

                        if (mappedPrinter == "TSPrint Printer")
                        {
                            executingPrinter = Printer.DIALOG;
                            PrinterName = param;
                        }

                        if (mappedPrinter == "TSPrint PDF")
                        {
                            executingPrinter = Printer.PDF;
                            PrinterName = param;
                        }

                        if (mappedPrinter == "TSPrint User Defined")
                        {
                            executingPrinter = Printer.UserDefined;
                            PrinterName = param;
                        }
                        if (mappedPrinter == "TSPrint TEXT")
                        {
                            executingPrinter = Printer.TEXT;
                            PrinterName = param;
                        }

                        //end TSPRNT

                        if (param.ToLower().CompareTo("send") == 0)
                        {
                            isSend = true;
                        }

                        if (param.ToLower().CompareTo(DIALOGPRINTER) == 0)
                        {
                            isPrintAdobe = true;
                        }

                        // Contains matches anywhere, but Substring(9) always drops the first nine
                        // characters, so the text after the prefix is taken only when the argument
                        // starts with passwordx: "passwordxab12" gives "ab12".
                        if (param.ToLower().Contains("passwordx"))
                        {
                            Password = param.Substring(9);
                        }

                        if (param.ToLower().CompareTo("mail") == 0)
                        {
                            isMail = true;
                        }

                        if (param.ToLower().CompareTo("open") == 0)
                        {
                            isOpen = true;
                        }

                        if (param.ToLower().CompareTo("options") == 0)
                        {
                            isOptions = true;
                        }

                        if (param.ToLower().CompareTo("license") == 0)
                        {
                            isLicense = true;
                        }


                        // An argument is taken as the SID only if it is longer than 20 characters
                        // and no command flag has been set yet. A long file path after "send" is
                        // therefore not mistaken for a SID, but one before it would be.
                        // The printer name after the SID is never taken as the SID.
                        if (param.Length > 20 && param != PrinterName && !isSend && !isOpen && !isOptions && !isLicense && !isMail && !isPrintAdobe)
                        {
                            SID = param;
                        }

                    }//end foreach

                    // Fills the local and roaming application data folders used below.
                    setEnvFolders();

                  
                    // Ensures SID\Software\CTPW Data exists before later helpers open it, since
                    // getPrintTitle and setNewName call methods on that key directly.
                    if (!String.IsNullOrEmpty(SID))
                    {
                        //Create Regisytry Key
                        RegistryKey child = Registry.Users.OpenSubKey(SID + "\\Software\\CTPW Data", true);

                        // If SID\Software cannot be opened either, CreateSubKey throws and the
                        // outer catch shows the error.
                        if (child == null)
                        {
                            child = Registry.Users.OpenSubKey(SID + "\\Software", true);
                            child.CreateSubKey("CTPW Data");
                            child.Close();

                        }
                        else
                            child.Close();
                        //end

                    }


                    //Create PDF printing folder
                    string path= APPDATAFolderLocal + "\\tsprint\\";
                    // Folder in which setNewName places new temp file paths.
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);


                    // With a SID and without /automation, the run only records a new temp file
                    // path and returns; everything after this runs only when SID is empty or
                    // /automation was given.
                    if (isAutomation || String.IsNullOrEmpty(SID))
                    {

                    }
                    else
                    {
                        setNewName();
                        return;
                    }

                    if (isSend || isOpen || isOptions || isLicense || isMail || isPrintAdobe)
                    {                       
                        // Only a warning: processing goes on in a console session.
                        if (!SystemInformation.TerminalServerSession)
                        {
                            MessageBox.Show("You started TSPrint in a console session. Please log-in to your terminal/remote destop server.");
                           
                        }                       

                        // The file path is always taken from the second argument, whatever
                        // position the command had. With a single argument this throws, and the
                        // outer catch shows the error.
                        if (!isOptions && !isLicense)
                            argLoc = args[1];

                        // The license command skips the license check, so it can run while
                        // unlicensed.
                        if (!isLicense)
                        {
                            if (!checkIfLicensed())
                            {
                                return;
                            }
                        }
                        //Only non print options commands
                        handleRemainingCases();
                    }
                    else
                    {

                        // Always true here, since the other case returned after setNewName.
                        if (isAutomation || String.IsNullOrEmpty(SID))
                        {
                            //get tmp file ssavingpath out of registry key
                            getTempName();
                            // append .pdf at the end
                            printTitle = NormalizeTitle(getPrintTitle()) + ".pdf";
                            //Check for Lkicense
                            if (!isLicense)
                            {
                                // When unlicensed, the spool file is deleted and the run ends;
                                // getTempName is read again for the path, and a failed delete is
                                // ignored.
                                if (!checkIfLicensed())
                                {

                                    try
                                    {
                                        File.Delete(getTempName());
                                    }
                                    catch (Exception e)
                                    {
                                    }

                                    return;
                                }
                            }
                            //end


                            if (!SystemInformation.TerminalServerSession)
                            {
                                MessageBox.Show("You started TSPrint in a console session. Please log-in to your terminal/remote destop server.");
                            
                            }


                            //get Printer Properties from registry key
                            string printerSettings = getPrinterProperties();

                            //Detect if Filetype is PDF or TXT


                            string extensionName = printPDFName;
                            extensionName = extensionName.Substring(extensionName.LastIndexOf('\\') + 1);

                            // Reads the first four bytes; in a file shorter than that the rest
                            // stay zero, so it counts as text.
                            BinaryReader headerReader = new BinaryReader(File.Open(printPDFName, FileMode.Open));

                            Byte[] FileHeader = new Byte[4];
                            headerReader.Read(FileHeader, 0, 4);
                            headerReader.Close();

                            bool textfile = false;

                            // Anything not starting with the PDF signature bytes is handled as
                            // text, and its title gets .txt instead of .pdf.
                            if (!((((FileHeader[0] == 0x25) && (FileHeader[1] == 0x50)) &&
                                (FileHeader[2] == 0x44)) && (FileHeader[3] == 0x46)))
                            {
                                textfile = true;
                                printTitle = NormalizeTitle(getPrintTitle()) + ".txt";
                            }
                            //PDF and TXT Detection END

                            //Default Printer  -  WHEN PRINTER IS SET ON TSPRINT DEFAULT   ALL NEW PRINTS GO THROUGH THIS ROUTE 
                            if (executingPrinter == Printer.DEFAULTPRINTER)
                            {
                                // Each message is a separate communication call with its own
                                // compressed payload, sent before the file. Results are not
                                // checked, so a failure shows its dialog and the next message is
                                // still sent.
                                if (textfile == false)
                                {
                                    //send default printer command
                                    Helper.communication(DEFAULTPRINTER, "49#6%$9$3!1#%");
                                   
                                        //send printer encoded properties
                                        Helper.communication("printpropertiesx" + printerSettings, "49#6%$9$3!1#%");
                                        //send PDF data to the server
                                        Helper.SendData(printPDFName, printTitle);
                                    
                                }
                                else
                                {

                                    // Text jobs send one command and no printer properties.
                                    Helper.communication("defaulttext", "49#6%$9$3!1#%");
                                 
                                        Helper.SendData(printPDFName, printTitle);
                                   
                                }

                                // The spool file is deleted whatever the sends returned.
                                File.Delete(printPDFName);
                            }

                            //Dialog Printer  -  WHEN PRINTER IS SET ON TSPRINT PRINTER   ALL NEW PRINTS GO THROUGH THIS ROUTE 
                            else if (executingPrinter == Printer.DIALOG)
                            {
                                
                                
                                    // Same order as the default route, with the dialog command
                                    // first.
                                    if (textfile == false)
                                    {
                                        //send adobeprintdialog
                                        Helper.communication("adobeprintdialog", "49#6%$9$3!1#%");
                                      
                                            //send printer encoded properties
                                            Helper.communication("printpropertiesx" + printerSettings, "49#6%$9$3!1#%");

                                            Helper.SendData(printPDFName, printTitle);

                                       
                                    }
                                    else
                                    {

                                        Helper.communication("printdialogtext", "49#6%$9$3!1#%");

                                       
                                            Helper.SendData(printPDFName, printTitle);

                                        
                                    }

                                    File.Delete(printPDFName);
                                
                            }
                            else if (executingPrinter == Printer.UserDefined)
                            {
                                
                                
                                    // On this route the properties come before the printer-name
                                    // message, which carries PrinterName directly after the
                                    // command text.
                                    if (textfile == false)
                                    {
                                      
                                            //send printer encoded properties
                                            Helper.communication("printpropertiesx" + printerSettings, "49#6%$9$3!1#%");

                                            Helper.communication("userdefinedprinter" + PrinterName, "49#6%$9$3!1#%");
                                            //send PDF data to the server
                                            Helper.SendData(printPDFName, printTitle);
                                      
                                    }
                                    else
                                    {
                                        // Text jobs send only the printer-name command.
                                        Helper.communication("userdefinedtextter" + PrinterName, "49#6%$9$3!1#%");

                                        
                                            Helper.SendData(printPDFName, printTitle);

                                        
                                    }

                                    File.Delete(printPDFName);
                            }
                            else if (executingPrinter == Printer.TEXT)
                            {
                                
                                    // This route sends no printer properties, even for a PDF file.
                                    if (textfile == false)
                                    {

                                        Helper.communication("userdefinedprinter" + PrinterName, "49#6%$9$3!1#%");
                                        //send PDF data to the server
                                        Helper.SendData(printPDFName, printTitle);
                                        
                                    }
                                    else
                                    {
                                        Helper.communication("userdefinedtextter" + PrinterName, "49#6%$9$3!1#%");


                                        Helper.SendData(printPDFName, printTitle);

                                        
                                    }

                                    File.Delete(printPDFName);
                                
                            }
                            else //TSPrint PDF Printer   -  PRINT WINDOW POPS UP EVERY TIME 
                            {
                                // The PDF route hands the file and title to PDFForm and does not
                                // delete the file here.
                                Application.Run(new PDFForm(printPDFName, printTitle));
                            }

                        }

                        //end

                    }//end else

                }
                catch (Exception e)
                {
                    // Any exception from parsing, registry access, licensing or sending ends up
                    // here as a plain message box.
                    MessageBox.Show(e.Message);
                }
           }
        }


        /// <summary>
        /// For file commands, sends the command and then the file at argLoc, titled with its file
        /// name, as two separate payloads. Main calls this only when at least one flag is set.
        /// </summary>
        public static void handleRemainingCases()
        {


            if (isSend)
            {
                Helper.communication("sendfile", "49#6%$9$3!1#%");
                Helper.SendData(argLoc, Path.GetFileName(argLoc));
                Application.Exit();
                return;
            }

            if (isOpen)
            {
                Helper.communication("openfile", "49#6%$9$3!1#%");
                Helper.SendData(argLoc, Path.GetFileName(argLoc));
                Application.Exit();
                return;
            }

            if (isPrintAdobe)
            {
                //set adobe print dialog
                Helper.communication("adobeprintdialogpassword" + Password, "49#6%$9$3!1#%");
                // The password rides in the same 1024-byte command block, so command, password and
                // marker together must fit there.
                Helper.SendData(argLoc, Path.GetFileName(argLoc));
                Application.Exit();
                return;
            }

            if (isOptions)
            {
                // Options sends only the command, with no file.
                Helper.communication("clientoptions", "49#6%$9$3!1#%");
                return;

            }

            if (isLicense)
            {

                Assembly DLL;
                Type CLType;
                Object CLInstance;
                Object ret;


                // Loaded by reflection from the executable's folder. A missing DLL, type or method
                // throws, and Main's catch shows the error.
                DLL = Assembly.LoadFile(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PrintCompression.dll");
                CLType = DLL.GetType("PrintCompression.Main");
                CLInstance = Activator.CreateInstance(CLType);
                // Creates an instance of the type and invokes its parameterless ShowLicenseDialog
                // method; the return value is ignored.
                ret = CLType.InvokeMember("ShowLicenseDialog",
                                  System.Reflection.BindingFlags.InvokeMethod,
                                  null, CLInstance, null);

                return;

            }

            if (isMail)
            {
                Helper.communication("mail", "49#6%$9$3!1#%");
                Helper.SendData(argLoc, Path.GetFileName(argLoc));
                Application.Exit();
                return;

            }

            MessageBox.Show("Invalid command line option specified");

        }



        /// <summary>
        /// Loads the DLL from the executable's folder on every call and returns the result of
        /// IsLicensed. A return value that is not a bool makes the cast throw, and a missing DLL,
        /// type or method also throws; the callers leave that to Main's catch.
        /// </summary>
        public static bool checkIfLicensed()
        {
            //Check License

            Assembly DLL;
            Type CLType;
            Object CLInstance;
            Object ret;

            DLL = Assembly.LoadFile(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PrintCompression.dll");
            CLType = DLL.GetType("PrintCompression.Main");
            CLInstance = Activator.CreateInstance(CLType);
            ret = CLType.InvokeMember("IsLicensed",
                              System.Reflection.BindingFlags.InvokeMethod,
                              null, CLInstance, null);

     
                return (bool)ret;

        }


        /// <summary>
        /// After trimming, replaces the nine printable characters that Windows forbids in file
        /// names with '_'. Example: " Q1: A/B? " becomes "Q1_ A_B_". A null title throws.
        /// </summary>
        public static string NormalizeTitle(string title)
        {
            string first = title.Trim();

            //First try and solve bad caracters in file name
            first = first.Replace(":", "_");
            first = first.Replace("/", "_");
            first = first.Replace("<", "_");
            first = first.Replace(">", "_");
            first = first.Replace("*", "_");
            first = first.Replace("|", "_");
            first = first.Replace("?", "_");
            first = first.Replace("\"", "_");
            first = first.Replace("\\", "_");

           return first;
        }

        public static void setEnvFolders()
        {
            // Without a SID the path would start with a backslash, which Mono's registry rejects.
            RegistryKey child = String.IsNullOrEmpty(SID) ? null : Registry.Users.OpenSubKey(SID + "\\Volatile Environment");
           
            // Both folders come from the current process's user profile, not from the SID's hive.
            APPDATAFolderLocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            APPDATAFolderRoaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// Matches by substring, so "note" also matches "notepad", and counts only processes in
        /// this process's session.
        /// </summary>
        public static bool IsProcessOpen(string name)
        {
            //here we're going to get a list of all running processes on
            //the computer
            foreach (Process clsProcess in Process.GetProcesses())
            {
                //now check to see if the process we're looking for is running
                if (clsProcess.ProcessName.Contains(name))
                {
                    if (clsProcess.SessionId == Process.GetCurrentProcess().SessionId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Reads Title under the printer's subkey, creating the subkey first when it is missing, in
        /// which case the default applies. Blank titles become "Untitled Document" and longer ones
        /// are cut to 100 characters; Main then normalizes the title and adds the extension.
        /// </summary>
        public static string getPrintTitle()
        {
            RegistryKey printer = Registry.Users.OpenSubKey(SID + "\\Software\\CTPW Data\\" + getPrinterRegistryName(), true);

            if (printer != null)
            {

                string title = printer.GetValue("Title", "Untitled Document").ToString();


                if (title.Trim().Length == 0) title = "Untitled Document";
                printer.Close();
                // Truncation runs after the blank check, so a 150-character title ends as its
                // first 100 characters.
                if (title.Length > 100)
                {
                    title = title.Substring(0, 100);
                }

                return title;

            }
            else
            {
                // Relies on CTPW Data existing, which Main ensures when a SID is given.
                RegistryKey child = Registry.Users.OpenSubKey(SID + "\\Software\\CTPW Data", true);
                child.CreateSubKey(getPrinterRegistryName());
                child.Close();



                RegistryKey createdPrinter = Registry.Users.OpenSubKey(SID + "\\Software\\CTPW Data\\" + getPrinterRegistryName(), true);
                string title = createdPrinter.GetValue("Title", "Untitled Document").ToString();


                if (title.Trim().Length == 0) title = "Untitled Document";
                createdPrinter.Close();
                if (title.Length > 100)
                {
                    title = title.Substring(0, 100);
                }

                return title;

            }

        }

        /// <summary>
        /// Every branch returns PrinterName, so the registry subkey is always named after the
        /// printer name.
        /// </summary>
        public static string getPrinterRegistryName()
        {

            if (executingPrinter == Printer.DEFAULTPRINTER)
                return PrinterName;
            if (executingPrinter == Printer.DIALOG)
                return PrinterName;


            return PrinterName;

        }

        /// <summary>
        /// Builds a new temp file path in the local tsprint folder, with a prefix that depends on
        /// the route, and stores it as Temp File under the printer's subkey, creating the subkey
        /// when missing. On the dialog route the path is ...\tsprint\printdialog plus a random name
        /// such as eight characters, a dot and three characters, then .tmp.
        /// </summary>
        public static void setNewName()
        {
            string newValue = "";
            if (executingPrinter == Printer.DEFAULTPRINTER)
            {
                newValue = APPDATAFolderLocal+ "\\tsprint\\printdefault" + Path.GetRandomFileName() + ".tmp";
            }
            else if (executingPrinter == Printer.DIALOG)
            {
                newValue = APPDATAFolderLocal + "\\tsprint\\printdialog" + Path.GetRandomFileName() + ".tmp";
            }
            else
            {
                newValue = APPDATAFolderLocal + "\\tsprint\\pdf" + Path.GetRandomFileName() + ".tmp";
            }

            RegistryKey child = Registry.Users.OpenSubKey(SID + "\\Software\\CTPW Data\\" + getPrinterRegistryName(), true);


            if (child != null)
            {
                child.SetValue("Temp File", newValue, RegistryValueKind.String);
                child.Close();
            }
            else
            {
                RegistryKey data = Registry.Users.OpenSubKey(SID + "\\Software\\CTPW Data", true);
                data.CreateSubKey(getPrinterRegistryName());
                data.Close();

                RegistryKey createdPrinter = Registry.Users.OpenSubKey(SID + "\\Software\\CTPW Data\\" + getPrinterRegistryName(), true);
                createdPrinter.SetValue("Temp File", newValue, RegistryValueKind.String);
                createdPrinter.Close();
            }


        }

        /// <summary>
        /// Reads Filename from CTPW Data and also stores it in printPDFName. If the key is missing,
        /// the exception is shown and "" is returned with printPDFName unchanged; a missing value
        /// gives null.
        /// </summary>
        public static String getTempName()
        {

            try
            {
                RegistryKey child = Registry.Users.OpenSubKey(SID + "\\Software\\CTPW Data", true);

                printPDFName = (string)child.GetValue("Filename");
                return printPDFName;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return "";
        }

        /// <summary>
        /// Builds a '!'-separated string of ten INI values in fixed order, followed by six empty
        /// fields, 16 fields in all. Key names such as pageheigh and colate must match the INI as
        /// they stand. A missing file or key gives empty fields, so with no INI the result is
        /// fifteen '!' characters. The INI is deleted after reading.
        /// </summary>
        public static string getPrinterProperties()
        {

            string printerSettings = "";

            try
            {
                // The properties INI sits beside the spool file, at its path with "Properties"
                // appended.
                IniFile printerIni = new IniFile(getTempName() + "Properties");

                printerSettings += printerIni.IniReadValue("Properties", "duplex");
                printerSettings += "!" + printerIni.IniReadValue("Properties", "orientation");
                printerSettings += "!" + printerIni.IniReadValue("Properties", "pagesize");
                printerSettings += "!" + printerIni.IniReadValue("Properties", "resolution");
                printerSettings += "!" + printerIni.IniReadValue("Properties", "tray");
                printerSettings += "!" + printerIni.IniReadValue("Properties", "colormode");
                printerSettings += "!" + printerIni.IniReadValue("Properties", "copies");

                printerSettings += "!" + printerIni.IniReadValue("Properties", "pageheigh");
                printerSettings += "!" + printerIni.IniReadValue("Properties", "pagewidth");

                //New Collate Value 12/08/2015
                printerSettings += "!" + printerIni.IniReadValue("Properties", "colate");

                //Read After one Layout Values
                printerSettings += "!";
                printerSettings += "!";
                printerSettings += "!";
                printerSettings += "!";
                printerSettings += "!";
                printerSettings += "!";
                // getTempName is read from the registry again here, for the third time in this
                // call.
                File.Delete(getTempName() + "Properties");
                return printerSettings;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return "";

        }

        public static string installdir(string file)
        {           
            // The install folder is looked up under Program Files (x86) when that variable exists
            // and under Program Files otherwise; file is appended as given.
            string programFilesX86 = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            if (programFilesX86 == null) // 32-bit OS
            {

                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) // 32-bit process on 32-bit OS            
                    + @"\QuaroRio\TSPrint Server\" + file;
            }
            else // 64-bit OS
            {
                return programFilesX86  // 32-bit process on 64-bit OS
                    + @"\QuaroRio\TSPrint Server\" + file;
            }
                       

        }

        /// <summary>
        /// Creates the roaming myPDFprinting root and its five subfolders only when the root is
        /// missing; later calls create nothing. The returned path ends with a backslash and is
        /// built from folder whether or not that subfolder exists.
        /// </summary>
        public static string getPrinterFolder(string folder)
        {

            string printingFolder=APPDATAFolderRoaming + "\\myPDFprinting";

            if (!System.IO.Directory.Exists(printingFolder))
            {
                System.IO.Directory.CreateDirectory(printingFolder);
                System.IO.Directory.CreateDirectory(printingFolder + "\\default");
                System.IO.Directory.CreateDirectory(printingFolder + "\\printdialog");
                System.IO.Directory.CreateDirectory(printingFolder + "\\mail");
                System.IO.Directory.CreateDirectory(printingFolder + "\\mailserver");
                System.IO.Directory.CreateDirectory(printingFolder + "\\sendfile");

            }

            return APPDATAFolderRoaming + "\\myPDFprinting\\" + folder + @"\";

        }


    }
}
