using System;
using SELVOLIN.Utli;

// A collector's part: check each listing URL, record the new ones, skip the rest.
string[] urls = { "http://example.com/a", "http://example.com/b", "http://example.com/a" };
foreach (string url in urls)
{
    if (Cache.CheckExist("example", url))
        Console.WriteLine("already seen: " + url);
    else
    {
        Cache.AddAlready("example", url);
        Console.WriteLine("new: " + url);
    }
}
Console.WriteLine("AppDir: " + Path.AppDir);
