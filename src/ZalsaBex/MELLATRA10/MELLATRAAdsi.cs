using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace ZalsaBex.MELLATRA10
{
	public static class MELLATRAAdsi
	{
        public static List<string> GetDomainName()
        {
            List<string> vDomainList = new List<string>();
            DirectoryEntry aADEntry = new DirectoryEntry();

            try
            {
                aADEntry.Path = "WinNT:";
                foreach (DirectoryEntry aCompEntry in aADEntry.Children)
                {
                    switch (aCompEntry.SchemaClassName)
                    {
                        case "Domain":
                            vDomainList.Add(aCompEntry.Name);
                            break;
                        default: break;
                    }
                    // Each child is disposed right after its name is read, so only the name
                    // strings outlive the loop.
                    aCompEntry.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                aADEntry.Dispose();
                aADEntry = null;
            }

            return vDomainList;
        }


        public static List<string> GetDomainComputerName(string myDomain)
        {
            // Iterates through the computers in the domain.
            List<string> MyNames = new List<String>();
            DirectoryEntry domainEntry = new DirectoryEntry();
            try
            {
                domainEntry.Path = @"WinNT://" + myDomain;
                foreach (DirectoryEntry child in domainEntry.Children)
                {
                    switch (child.SchemaClassName)
                    {
                        case "Computer":
                            MyNames.Add(child.Name);
                            break;
                        default: break;
                    }
                    child.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                domainEntry.Dispose();
            }

            return MyNames;
        }
    }
}
