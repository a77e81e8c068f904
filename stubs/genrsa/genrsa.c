/* Stand-in for the grouper libraries genrsa2022MSC / genrsa2023MSC (a native grouping engine that is not here).
   It groups nothing: genrsa writes empty outputs and answers 2, the code under which every caller reports that no
   summary (RSA) was built; freersa has nothing to free. Built by build.sh as libgenrsa2022MSC.so and
   libgenrsa2023MSC.so, next to Quatevia.dll where Mono looks for them. */
static void clear(char *out) { if (out) out[0] = '\0'; }

int genrsa(char **rums, int nbRums, const char *dirTables, char **ums, int nbUms, int statut,
           char *rsaout, char *legout, char *staout, char *difout, char *ficcleout, char *sejnonautorout)
{
    clear(rsaout); clear(legout); clear(staout); clear(difout); clear(ficcleout); clear(sejnonautorout);
    return 2;
}

void freersa(void) { }
