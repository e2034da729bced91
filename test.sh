#!/usr/bin/env bash
# Starts the site on port 8180, tries each job over HTTP as a browser would, then stops what it started.
cd "$(dirname "$0")"
B=http://127.0.0.1:8180 DB=src/App_Data/Database1.sqlite n=$(date +%s) P=0 F=0 J=src/obj/jar
mkdir -p src/obj; ./serve.sh 8180 > src/obj/test-serve.log 2>&1 & pid=$!
trap 'kill $pid; rm -f src/obj/jar*' EXIT
for i in $(seq 180); do curl -sf -o /dev/null $B/Home/About && break; sleep 1; done

t() { if eval "$2"; then P=$((P+1)); else F=$((F+1)); echo "FAIL: $1"; fi; }
has() { local s=$1; shift; for p; do [[ $s == *"$p"* ]] || return 1; done; }
get() { curl -s -m 120 -b $J -c $J "$B$@"; }
code() { get "$@" -o /dev/null -w '%{http_code} %{redirect_url}'; }
# Posts a form with the anti-forgery token of the page that shows it (or of page $T).
tok() { get "$1" | sed -n 's/.*RequestVerificationToken" type="hidden" value="\([^"]*\)".*/\1/p'; }
send() { code "$1" -d "__RequestVerificationToken=$(tok ${T:-$1})" "${@:2}"; }
q() { sqlite3 $DB ".param set :n $1" "$2"; }
id() { q $1 "SELECT Id FROM Users WHERE Name = :n"; }
hall() { q $1 "SELECT Halls.Id FROM Halls JOIN Users ON UserId = Users.Id WHERE Users.Name = :n"; }
item() { q $1 "SELECT Id FROM h WHERE Name = :n"; }
user() { get /Users/Register -d "Name=$1&Password=pw&cast=c$1&qualification=q$1&age=$2&income=$2"; }

r=$(get /)
t "front page shows its three forms" 'has "$r" /Users/login /Users/Register /Home/Save'
t "About and Contact show their messages" 'has "$(get /Home/About; get /Home/Contact)" "app description" "contact page"'
u=u$n
t "Register adds a new name and says so" 'has "$(user $u 30)" Registered && [ $(q $u "SELECT count(*) FROM Users WHERE Name = :n") = 1 ]'
t "Register refuses a name already taken" 'has "$(user $u 31)" "Username already exists" && [ $(q $u "SELECT count(*) FROM Users WHERE Name = :n") = 1 ]'
t "Register adds nothing from an invalid form" 'user v$n "" > /dev/null; [ -z "$(id v$n)" ]'
t "login goes to the user's Details" '[ "$(code /Users/login -d "Name=$u&Password=pw")" = "302 $B/Users/Details/$(id $u)" ]'
echo one$n > src/obj/a$n; echo two$n > src/obj/b$n
f=(-F files=@src/obj/a$n -F files=@src/obj/b$n) i=$(id $u)
r=$(get /Home/Save -F __RequestVerificationToken=$(tok /) "${f[@]}") s=$(J=$J-none; code /Home/Save -F __RequestVerificationToken=$(tok /) "${f[@]}")
t "two files uploaded after login land in Files/, none with nobody logged in" '[ "$s" = "302 $B/" ] && [ ! -e src/Files/_a$n ] && has "$r" saved && [ "$(cat src/Files/${i}_a$n src/Files/${i}_b$n)" = "one$n
two$n" ]'
rm -f src/{obj,Files}/*[ab]$n
t "login refuses a wrong password" 'has "$(get /Users/login -d "Name=$u&Password=no")" "Enter correct username and password"'
t "Details shows the user, 404 for an unknown id" 'has "$(get /Users/Details/$(id $u))" $u c$u q$u 30 && [ "$(code /Users/Details/999999)" = "404 " ]'
t "Index lists the users, without their passwords" 'r=$(get /Users); has "$r" $u /Users/Edit/$(id $u) && ! has "$r" ">pw<"'
t "Create adds a user" 'has "$(get /Users/Create)" RequestVerificationToken name=\"income\" &&
  [ "$(send /Users/Create -d "Name=w$n&Password=pw&cast=c&qualification=q&age=40&income=9")" = "302 $B/Users" ] && [ -n "$(id w$n)" ]'
t "Edit saves the user's own changes, 404 for another's or an unknown id" '[ "$(code /Users/Edit/$(id w$n))" = "404 " ] &&
  [ "$(T=/Users/Create send /Users/Edit/$(id w$n) -d "Name=x&age=1&income=1")" = "404 " ] && (J=$J-w; code /Users/login -d "Name=w$n&Password=pw" > /dev/null &&
  has "$(get /Users/Edit/$(id w$n))" "value=\"w$n\"" && [ "$(send /Users/Edit/$(id w$n) -d "Name=w$n&Password=pw&cast=c2&qualification=q&age=41&income=9")" = "302 $B/Users" ]) &&
  [ $(q w$n "SELECT [cast] || age FROM Users WHERE Name = :n") = c241 ] && [ "$(code /Users/Edit/999999)" = "404 " ]'
t "Delete removes the user's own record, 404 for another's" '[ "$(T=/Users/Create send /Users/Delete/$(id w$n))" = "404 " ] && (J=$J-w;
  has "$(get /Users/Delete/$(id w$n))" w$n && [ "$(send /Users/Delete/$(id w$n))" = "302 $B/Users" ]) && [ -z "$(id w$n)" ]'
user x$n $((n + 5)) > /dev/null
for s in "cst&cast=cu$n" "q&qualification=qu$n" "age&age1=29&age2=30" "income&in1=29&in2=30"; do
  t "Search by ${s%%&*} finds the matching users only" 'r=$(get "/Users/Search?searchby=$s"); has "$r" /Users/Details/$(id $u) && ! has "$r" x$n'
done
t "Search with an empty age or income bound shows the page" 'has "$(get "/Users/Search?searchby=age&age1=&age2=30")" /Users/Details/$(id $u) &&
  [ "$(code "/Users/Search?searchby=income&in1=x&in2=")" = "200 " ]'
t "User/Index posts its form to User/Register" 'has "$(get /User)" /User/Register name=\"age\"'
t "User/Register adds a name, refuses a taken or invalid one" 'has "$(get /User/Register -d "Name=y$n&age=1&income=1")" Registered &&
  has "$(get /User/Register -d "Name=y$n&age=1&income=1")" "Username already exists" && has "$(get /User/Register -d "Name=z$n&age=&income=1")" /Users/login && [ -z "$(id z$n)" ]'
t "CheckUserName says whether a name is taken" '[ "$(get "/User/CheckUserName?UserName=y$n") $(get "/User/CheckUserName?UserName=z$n")" = "true false" ]'

# Two hall owners, each with a hall (as the README adds one) and a session of their own.
for o in o$n p$n; do
  user $o 1 > /dev/null; q $o "INSERT INTO Halls (Name, UserId) SELECT :n, Id FROM Users WHERE Name = :n"
  J=src/obj/jar$o code /Users/login -d "Name=$o&Password=pw" > /dev/null
done
t "Halls2 Index is empty with nobody logged in or for a user without a hall" '! has "$(J=src/obj/jar-none get /Halls2)" /Halls2/Details && [ "$(code /Halls2)" = "200 " ]'
J=src/obj/jaro$n
t "Halls2 Create adds the item to the owner's hall" 'has "$(get /Halls2/Create)" ">o$n</option>" &&
  [ "$(send /Halls2/Create -d "Name=i$n&Mid=$(hall p$n)")" = "302 $B/Halls2" ] && [ $(q i$n "SELECT Mid FROM h WHERE Name = :n") = $(hall o$n) ] &&
  [ "$(J=src/obj/jar send /Halls2/Create -d "Name=m$n")" = "404 " ] && [ -z "$(item m$n)" ]'
J=src/obj/jarp$n send /Halls2/Create -d "Name=j$n&Mid=$(hall p$n)" > /dev/null
t "Halls2 Index shows the owner's items only" 'r=$(get /Halls2) s=$(J=src/obj/jarp$n get /Halls2); has "$r" i$n && has "$s" j$n && ! has "$r" j$n && ! has "$s" i$n'
t "Halls2 Details shows the item, 404 for an unknown id" 'has "$(get /Halls2/Details/$(item i$n))" i$n && [ "$(code /Halls2/Details/999999)" = "404 " ]'
t "Halls2 Edit selects the item's hall and saves, 404 for an unknown id, another's item or hall" 'has "$(get /Halls2/Edit/$(item i$n))" "selected=\"selected\" value=\"$(hall o$n)\"" &&
  [ "$(send /Halls2/Edit/$(item i$n) -d "Name=k$n&Mid=$(hall o$n)")" = "302 $B/Halls2" ] && [ -n "$(item k$n)" ] && [ "$(code /Halls2/Edit/999999)" = "404 " ] &&
  [ "$(send /Halls2/Edit/$(item k$n) -d "Name=x$n&Mid=$(hall p$n)") $(J=src/obj/jarp$n T=/Halls2/Create send /Halls2/Edit/$(item k$n) -d "Name=x$n&Mid=$(hall p$n)")" = "404  404 " ]'
t "Halls2 Delete removes the owner's item, 404 for another's" '[ "$(J=src/obj/jarp$n T=/Halls2/Create send /Halls2/Delete/$(item k$n))" = "404 " ] && has "$(get /Halls2/Delete/$(item k$n))" k$n && [ "$(send /Halls2/Delete/$(item k$n))" = "302 $B/Halls2" ] && [ -z "$(item k$n)" ]'

echo "$P passed, $F failed"
[ $F = 0 ]
