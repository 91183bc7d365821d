/* Stand-in for the maker's native zip library C2Zip2.Native, called by 004's Zip class.
   It zips a folder with its subfolders and unzips an archive into a folder, on libzip,
   and reports failures through ErrorInfo. */
#include <errno.h>
#include <dirent.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <zip.h>
#include "ErrorInfo.h"

static int AddDirectory(zip_t *archive, const char *root, const char *relative, ErrorInfo *result)
{
    char path[4096];
    snprintf(path, sizeof(path), "%s/%s", root, relative);

    DIR *dir = opendir(path);
    if (!dir)
    {
        ErrorInfoSet(result, "Cannot open folder '%s': %s", path, strerror(errno));
        return -1;
    }

    int status = 0;
    struct dirent *entry;
    while (0 == status && (entry = readdir(dir)))
    {
        if (0 == strcmp(entry->d_name, ".") || 0 == strcmp(entry->d_name, ".."))
            continue;

        char name[4096], full[4096];
        snprintf(name, sizeof(name), "%s%s", relative, entry->d_name);
        snprintf(full, sizeof(full), "%s/%s", root, name);

        struct stat info;
        if (0 != stat(full, &info))
        {
            ErrorInfoSet(result, "Cannot read '%s': %s", full, strerror(errno));
            status = -1;
        }
        else if (S_ISDIR(info.st_mode))
        {
            strncat(name, "/", sizeof(name) - strlen(name) - 1);
            if (zip_dir_add(archive, name, ZIP_FL_ENC_UTF_8) < 0)
            {
                ErrorInfoSet(result, "Cannot add folder '%s': %s", name, zip_strerror(archive));
                status = -1;
            }
            else
            {
                status = AddDirectory(archive, root, name, result);
            }
        }
        else
        {
            zip_source_t *source = zip_source_file(archive, full, 0, -1);
            if (!source || zip_file_add(archive, name, source, ZIP_FL_ENC_UTF_8) < 0)
            {
                ErrorInfoSet(result, "Cannot add file '%s': %s", full, zip_strerror(archive));
                zip_source_free(source);
                status = -1;
            }
        }
    }

    closedir(dir);
    return status;
}

void CompressDirectory(const char *strSourceDirectory, const char *strArchiveFileName, ErrorInfo *result)
{
    ErrorInfoClear(result);

    int error = 0;
    zip_t *archive = zip_open(strArchiveFileName, ZIP_CREATE | ZIP_TRUNCATE, &error);
    if (!archive)
    {
        zip_error_t details;
        zip_error_init_with_code(&details, error);
        ErrorInfoSet(result, "Cannot create archive '%s': %s", strArchiveFileName, zip_error_strerror(&details));
        zip_error_fini(&details);
        return;
    }

    if (0 != AddDirectory(archive, strSourceDirectory, "", result))
    {
        zip_discard(archive);
        return;
    }

    if (0 != zip_close(archive))
    {
        ErrorInfoSet(result, "Cannot write archive '%s': %s", strArchiveFileName, zip_strerror(archive));
        zip_discard(archive);
    }
}

static int MakeDirectories(char *path)
{
    for (char *p = path + 1; *p; ++p)
    {
        if ('/' != *p)
            continue;
        *p = '\0';
        int failed = 0 != mkdir(path, 0755) && EEXIST != errno;
        *p = '/';
        if (failed)
            return -1;
    }
    return 0 != mkdir(path, 0755) && EEXIST != errno ? -1 : 0;
}

void UncompressArchive(const char *strArchiveFileName, const char *strTargetDirectory, ErrorInfo *result)
{
    ErrorInfoClear(result);

    int error = 0;
    zip_t *archive = zip_open(strArchiveFileName, ZIP_RDONLY, &error);
    if (!archive)
    {
        zip_error_t details;
        zip_error_init_with_code(&details, error);
        ErrorInfoSet(result, "Cannot open archive '%s': %s", strArchiveFileName, zip_error_strerror(&details));
        zip_error_fini(&details);
        return;
    }

    char path[4096];
    snprintf(path, sizeof(path), "%s", strTargetDirectory);
    if (0 != MakeDirectories(path))
    {
        ErrorInfoSet(result, "Cannot create folder '%s': %s", strTargetDirectory, strerror(errno));
        zip_discard(archive);
        return;
    }

    zip_int64_t count = zip_get_num_entries(archive, 0);
    for (zip_int64_t i = 0; i < count; ++i)
    {
        const char *name = zip_get_name(archive, i, ZIP_FL_ENC_GUESS);
        size_t length = strlen(name);
        snprintf(path, sizeof(path), "%s/%s", strTargetDirectory, name);

        if (length > 0 && '/' == name[length - 1])
        {
            path[strlen(path) - 1] = '\0';
            if (0 != MakeDirectories(path))
            {
                ErrorInfoSet(result, "Cannot create folder '%s': %s", path, strerror(errno));
                break;
            }
            continue;
        }

        char *slash = strrchr(path, '/');
        *slash = '\0';
        int failed = MakeDirectories(path);
        *slash = '/';
        if (0 != failed)
        {
            ErrorInfoSet(result, "Cannot create folder for '%s': %s", path, strerror(errno));
            break;
        }

        zip_file_t *input = zip_fopen_index(archive, i, 0);
        FILE *output = input ? fopen(path, "wb") : NULL;
        if (!output)
        {
            ErrorInfoSet(result, "Cannot extract '%s': %s", name, input ? strerror(errno) : zip_strerror(archive));
            if (input)
                zip_fclose(input);
            break;
        }

        char buffer[65536];
        zip_int64_t read;
        while ((read = zip_fread(input, buffer, sizeof(buffer))) > 0)
            fwrite(buffer, 1, (size_t)read, output);
        fclose(output);
        zip_fclose(input);

        if (read < 0)
        {
            ErrorInfoSet(result, "Cannot read '%s' from the archive", name);
            break;
        }
    }

    zip_discard(archive);
}
